using System;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class CheckFilterException
    {
        /// <summary>A filter's check of a hand failed; the filter and the hand go with the failure.</summary>
        public CheckFilterException(string message, Filter filter, ParseAndProcess.Hand hand, Exception innerException)
            : base(message, innerException)
        {
            // The filter and hand are kept so ToString can print them with the failure.
            this.filter = filter;
            this.hand = hand;
        }
    }
}
