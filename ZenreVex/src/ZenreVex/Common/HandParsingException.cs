/*
 * Exception that keeps the hand text being parsed in Hh. Its ToString joins the message, that
 * text, the stack trace and the inner exception into one newline-separated report.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public partial class HandParsingException : Exception
    {
        public string Hh { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParsingException(string hh, Exception inner) : this("Hand parsing exception", hh, inner) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => $"{Message}\nHh\n{Hh}\n\nStackTrace\n{StackTrace}\n\nInnerStackTrace\n{InnerException}";
    }
}
