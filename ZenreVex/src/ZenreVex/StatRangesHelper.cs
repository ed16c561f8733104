/*
 * Decides whether a stat value falls within a filter's stat range.
 */
namespace ZenreVex
{
    using DataModel;
    using Model;
    using System.Runtime.CompilerServices;

    public class StatRangesHelper
    {
        /// <summary>
        /// Check if stat meets stat range criteria.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitsStatsRange(FilterStatRange range, StatValue statValue)
        {
            // The check fails when opportunities are below the minimum or the value is null, and
            // in those cases Contains is never reached.
            return statValue.Opps >= range.MinOpportuniesCount && statValue.Value.HasValue && range.Range.Contains(statValue.Value.Value, 0d);
        }
    }
}
