/*
 * Subtype of DataFatalException, so handlers catching DataFatalException also catch it; its
 * constructors only forward message and inner exception to that base.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class LoadingBaseStatsException : DataFatalException
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadingBaseStatsException() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadingBaseStatsException(string message) : base(message) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadingBaseStatsException(string message, Exception inner) : base(message, inner) { }
    }
}
