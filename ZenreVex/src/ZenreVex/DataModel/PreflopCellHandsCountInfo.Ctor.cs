using ZenreVex.Poker.Entities;

namespace ZenreVex.DataModel
{
    public partial class PreflopCellHandsCountInfo
    {
        /// <summary>The hands a filter found in a preflop cell; WeightedHandsCount is the count per combo of the cell.</summary>
        public PreflopCellHandsCountInfo(int handsCount, int cellNmb)
        {
            HandsCount = handsCount;
            Cell = new PreflopRangeCellHoldem(cellNmb);
            // The double cast keeps the fraction: 6 hands in a cell of weight 4 give 1.5, not 1.
            weightedHandsCount = (double)handsCount / Cell.Weight;
        }
    }
}
