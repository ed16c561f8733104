/*
 * Holds one postflop diagram cell: its filter group, the ids of hands that hit it, each hand's
 * action profit, and the summed profit averaged per hit hand.
 */
using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public class PostflopDiagramCellDataProxy
    {
        public int FilterGroupId;

        public FilterGroup FilterGroup;

        public int HitedHandsCount;
        public List<int> ListHitedHandsIds;
        public List<double> ActionProfitsInHands;

        public double ActionProfit;

        public double ActionProfitAverage => ActionProfit / HitedHandsCount;
    }
}
