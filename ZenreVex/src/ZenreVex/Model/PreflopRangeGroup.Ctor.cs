using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public partial class PreflopRangeGroup
    {
        /// <summary>
        /// Leaves PreflopRange null, in which case HitsHand returns false for every hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopRangeGroup()
        {
        }

        /// <summary>
        /// A named group of the preflop diagram: its hands given as "AA,AKs,AKo,...".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopRangeGroup(string name, string rangeString)
        {
            Name = name;
            // HitsHand indexes this array by hand number, so it must cover every number a caller
            // passes.
            PreflopRange = PreflopRangeHelper.ParsePreflopRange(rangeString);
        }
    }
}
