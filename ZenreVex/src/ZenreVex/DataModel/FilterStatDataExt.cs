/*
 * Extension helpers that turn a StatData's case and opportunity counts into a rounded percentage
 * and wrap a StatData together with a filter short id.
 */
using Hand2NoteInterface;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataModel
{
    public static class FilterStatDataExt
    {
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public static double StatValue(this FilterStatData statData)
        {
            // Zero cases returns 0 before any division happens.
            if (statData.StatData.Cases == 0)
            {
                return 0;
            }

            // Example: 3 cases over 8 opportunities gives 37.5, which Math.Round rounds
            // half-to-even to 38.
            return Math.Round(((double)statData.StatData.Cases / statData.StatData.Opportunities) * 100.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] 
        public static FilterStatData ToFsd(this StatData statData, ushort filterShortId)
        {
            return new FilterStatData(filterShortId, statData);
        }
    }
}
