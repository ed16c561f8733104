/*
 * Exception type that LoadingBaseStatsException derives from; its three constructors pass an
 * optional message and inner exception on to the base Exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class DataFatalException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataFatalException() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataFatalException(string message) : base(message) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataFatalException(string message, Exception inner) : base(message, inner) { }
    }
}
