/*
 * Collects the preflop cells whose weighted hands count, divided by a range-wide average, falls
 * inside one ratio band, and keeps a running total so the group's own average can be read.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public partial class PreflopRangeWeightGroup
    {
        private readonly Range           _toAvgRatioRange;
        public           List<PreflopCellHandsCountInfo> Cells;
        private          double          totalCount;

        public Range ToAvgRatioRange
        {
            get { return _toAvgRatioRange; }
        }

        /// <summary>
        /// Divides the running total by the number of cells, so an empty group yields NaN from the
        /// double 0/0.
        /// </summary>
        public double AverageHandsCount => this.totalCount / this.Cells.Count;

        public bool Hits(PreflopCellHandsCountInfo cell, double avgWeightedHandsCount)
        {
            // A cell with 6 weighted hands against an average of 3 tests ratio 2 against this
            // group's band.
            return ToAvgRatioRange.Contains(cell.WeightedHandsCount / avgWeightedHandsCount, 0);
        }

        public void Add(PreflopCellHandsCountInfo cell)
        {
            Cells.Add(cell);
            // Keeping the total in step with Cells is what keeps AverageHandsCount right, and
            // adding to the public Cells list directly skips it.
            totalCount += cell.WeightedHandsCount;
        }
    }
}
