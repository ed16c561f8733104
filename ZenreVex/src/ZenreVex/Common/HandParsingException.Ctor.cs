using System;

namespace ZenreVex.Common
{
    public partial class HandParsingException
    {
        /// <param name="hh">the hand history text that failed to parse</param>
        public HandParsingException(string message, string hh, Exception inner) : base(message, inner)
        {
            // Stored as given, null included.
            Hh = hh;
        }
    }
}
