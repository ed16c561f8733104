using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public partial class HandParsingException
    {
        /// <summary>
        /// The hand history hh could not be parsed: message says where, inner why (null when no parser fits it).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParsingException(string message, string hh, Exception inner) : base(message, inner)
        {
            Hh = hh;
        }
    }
}
