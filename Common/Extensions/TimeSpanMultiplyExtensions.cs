/*
 * Scales a time span by a real factor, working in whole ticks.
 */
using System;

namespace Common
{
    public static class TimeSpanMultiplyExtensions
    {
        /// <summary>The span taken <paramref name="factor"/> times.</summary>
        public static TimeSpan Multiply(this TimeSpan span, double factor)
        {
            // Math.Round rounds halves to even, so 10 ticks times 0.25 gives 2.5 ticks and becomes
            // 2.
            return TimeSpan.FromTicks((long)Math.Round(span.Ticks * factor));
        }
    }
}
