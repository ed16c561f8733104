using System;

namespace Common
{
    public static class TimeSpanExtensions
    {
        /// <summary>How many times the divisor goes into the span (the ratio of their lengths).</summary>
        public static double Divide(this TimeSpan span, TimeSpan divisor)
        {
            return (double)span.Ticks / divisor.Ticks;
        }
    }
}
