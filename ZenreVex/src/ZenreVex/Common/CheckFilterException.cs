/*
 * Exception that carries the filter and hand involved in a failure, so both appear in its text.
 */
using System;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class CheckFilterException : Exception
    {
        Filter filter;
        ParseAndProcess.Hand hand;

        public Filter Filter { get => filter; set => filter = value; }
        public ParseAndProcess.Hand Hand { get => hand; set => hand = value; }

        public override string ToString()
        {
            // Joins the message, filter, hand history, stack trace and inner exception details
            // with newlines; a null Hand or InnerException leaves those slots empty.
            return string.Format("{0}\n{1}\n{2}\n{3}\n\n{4}\n{5}", Message, Filter, Hand?.HH, StackTrace, InnerException?.Message, InnerException?.StackTrace);
        }
    }
}
