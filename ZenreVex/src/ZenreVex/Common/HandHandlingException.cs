/*
 * Exception that holds the Hand being handled when an inner exception occurred. Its ToString joins
 * the message, the hand's HH text, the stack trace and the inner exception into one report.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public partial class HandHandlingException : Exception
    {

        public Hand Hand;



        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandHandlingException(Hand hand, Exception inner) : this("Exception in hand handling", hand, inner) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => $"{Message}\r\nHh\r\n{Hand.HH}\r\n\r\nStack\r\n{StackTrace}\r\n\r\nInner\r\n{InnerException}";
    }
}
