/*
 * Scales each cell of a range against the cell with the largest weighted hands count, so that top
 * cell gets weight 1 and every other cell gets its share of that count.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public class PreflopRangePreciseWeighter : IPreflopRangeWeighter
    {
        public IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range)
        {
            var top = range.Cells.WithMaxValue(x => x.WeightedHandsCount);

            yield return new WeightedPreflopCell { Cell = top.Cell, Weight = 1 };

            foreach (var cell in range.Cells)
                yield return new WeightedPreflopCell { Cell = cell.Cell, Weight = cell.WeightedHandsCount / top.WeightedHandsCount };
        }
    }
}
