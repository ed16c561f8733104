using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    public partial class HandGrouped
    {
        /// <summary>A hand of a postflop diagram with the filter group it fell into (null when none).</summary>
        public HandGrouped(Hand hand, FilterGroup group)
        {
            Hand = hand;
            Group = group;
        }
    }

    public partial class HandIdGrouped
    {
        /// <summary>The id of a hand of a postflop diagram with the filter group it fell into (null when none).</summary>
        public HandIdGrouped(int handId, FilterGroup group)
        {
            HandId = handId;
            Group = group;
        }
    }
}
