namespace ZenreVex.DataModel
{
    using System.Collections.Generic;

    using ZenreVex.Model;
    using ZenreVex.Poker.Entities;

    public partial class PreflopRangeGroupData
    {
        public PreflopRangeGroup Group;
        public PreflopRangeHoldem IntersectionRange;

        private List<int> handIds = new List<int>();

        /// <summary>
        /// Setting HandIds replaces the list that HandsCount counts.
        /// </summary>
        public List<int> HandIds { get => this.handIds; set => this.handIds = value; }
        public int HandsCount => this.handIds.Count;

        /// <summary>
        ///     Add preflop hand to group stats
        /// </summary>
        /// <param name="handNumber">Preflop hand number</param>
        /// <param name="handId">Hand Id</param>
        public void AddPreflopHand(int handNumber, int handId)
        {
            // The range and the hand ids grow together. A hand number added twice leaves the range
            // as it is, but every id counts in HandsCount.
            this.IntersectionRange.AddHandNumber(handNumber);
            this.HandIds.Add(handId);
        }

        /// <summary>
        ///     Add preflop hand to group stats
        /// </summary>
        /// <param name="preflopHandNumber">Preflop hand number</param>
        /// <param name="handIds">Many hand Ids</param>
        public void AddPreflopHand(int preflopHandNumber, List<int> handIds)
        {
            this.IntersectionRange.AddHandNumber(preflopHandNumber);
            // The ids are copied into this group's list, not shared.
            this.HandIds.AddRange(handIds);
        }
    }
}
