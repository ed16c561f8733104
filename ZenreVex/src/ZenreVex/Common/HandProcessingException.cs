/*
 * Exception for a failure while processing a hand, carrying either the raw hand text in Hh, the
 * Hand object, or both, for inclusion in its text report.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public partial class HandProcessingException : Exception
    {
        public string Hh { get; set; }

        public Hand Hand;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandProcessingException() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandProcessingException(string message) : base(message) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandProcessingException(string message, Exception inner) : base(message, inner) { }


        /// <summary>
        /// When Hh is null the report falls back to the Hand's DynamicMessage serialized as JSON;
        /// if Hand or its message is also null, that section is left empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() =>
            $"{Message}\r\nHh\r\n{Hh ?? Hand?.DynamicMessage?.ToJson()}\r\n\r\nStackTrace\r\n{StackTrace}\r\n\r\nInner\r\n{InnerException}";
    }
}
