using System;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public partial class HandProcessingException
    {
        /// <summary>
        /// Processing the hand failed for the inner reason; the hand and its history go with the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandProcessingException(Hand hand, Exception inner) : base("Hand processing exception", inner)
        {
            Hand = hand;
            // A null hand leaves both Hand and Hh null.
            Hh = hand?.HHString;
        }
    }
}
