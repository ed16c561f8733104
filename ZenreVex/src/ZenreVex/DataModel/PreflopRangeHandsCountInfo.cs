/*
 * Holds the hand count for each cell of a preflop range, plus two summary values that the
 * constructor computes once: the average weighted count, and whether any cell has hands.
 */
namespace ZenreVex.DataModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Poker.Entities;

    public partial class PreflopCellHandsCountInfo
    {
        public int HandsCount;
        public PreflopRangeCellHoldem Cell;
        public bool HasHands => this.HandsCount > 0;

        private readonly double weightedHandsCount;

        public double WeightedHandsCount => this.weightedHandsCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return $"{this.Cell}: {this.HandsCount}";
        }
    }

    public class PreflopRangeHandsCountInfo
    {
        public List<PreflopCellHandsCountInfo> Cells;
        
        private readonly bool isEmpty;
        private readonly double averageWeightedCellCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopRangeHandsCountInfo(List<PreflopCellHandsCountInfo> cells)
        {
            this.Cells = cells;
            // Only cells with hands add to the sum, but the divisor counts every cell. For
            // example, weights 2 and 4 across 4 cells give 6 / 4 = 1.5. An empty list divides 0.0
            // by 0, giving NaN.
            this.averageWeightedCellCount = cells.Where(x => x.HasHands).Sum(x => x.WeightedHandsCount) / cells.Count;
            this.isEmpty = cells.All(x => !x.HasHands);
        }

        public bool IsEmpty => this.isEmpty;

        public double AverageWeightedCellCount => this.averageWeightedCellCount;
    }
}
