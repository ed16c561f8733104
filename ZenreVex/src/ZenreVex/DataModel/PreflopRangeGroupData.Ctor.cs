namespace ZenreVex.DataModel
{
    using ZenreVex.Model;
    using ZenreVex.Poker.Entities;

    public partial class PreflopRangeGroupData
    {
        /// <summary>The hands of a diagram that fall in the group's range: none yet, with an empty range of them.</summary>
        public PreflopRangeGroupData(PreflopRangeGroup group)
        {
            Group = group;
            // 169 entries, one per cell of the 13x13 grid, all false.
            IntersectionRange = new PreflopRangeHoldem(new bool[169]);
        }
    }
}
