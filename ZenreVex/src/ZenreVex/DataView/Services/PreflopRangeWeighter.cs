using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    ///     Класс для присвоения веса vs loose/nit/... range
    /// </summary>
    public class PreflopRangeWeighter : IPreflopRangeWeighter
    {
        private readonly List<PreflopRangeWeightGroup> allGroups;

        public PreflopRangeWeighter(List<Range> toAvgCountRatios)
        {
            this.allGroups = toAvgCountRatios.Select(x => new PreflopRangeWeightGroup(x)).ToList();

            //define priority to more than tighter ranges
            this.allGroups.SortBy(x => -x.ToAvgRatioRange.Left);
        }

        /// <summary>
        ///     Invoke - weighted matrix
        ///     From Max Weight to min (Ex: 1 - 30 percents, 2 - 30 - 50 percents, etc.)
        /// </summary>
        public IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range)
        {
            // This is an iterator, so the exception is thrown on the first enumeration, not on the
            // call.
            if (range == null)
                throw new ArgumentNullException(nameof(range));

            if (range.IsEmpty)
                yield break;

            // Fresh groups are built on each call, so allGroups never gathers cells and the
            // weighter can be reused.
            var groups = this.allGroups.Select(x => new PreflopRangeWeightGroup(x.ToAvgRatioRange)).ToList();

            //assign each cell to group with required percents(min more, less higher)
            foreach (var cell in range.Cells.NotNull())
            {
                var hitGroup =
                    (
                        from grp in groups
                        where grp.Hits(cell, range.AverageWeightedCellCount)
                        select grp
                    )
                    .FirstOrDefault();

                // A cell whose ratio fits no range joins the group whose range is nearest to that
                // ratio. Every cell ends up in some group.
                if (hitGroup != null)
                    hitGroup.Add(cell);
                else
                    groups
                        .WithMinValue(x => x.ToAvgRatioRange.AbsDistanceTo(cell.WeightedHandsCount / range.AverageWeightedCellCount))
                        .Add(cell);
            }

            // The top group is the first non-empty group in Left-descending order.
            var topGroup = groups.FirstOrDefault(x => x.AverageHandsCount > 0);
            if (topGroup == null)
                throw new InvalidOperationException("Top Group can't be null");

            //All cells with max count has 100% weight
            foreach (var cell in topGroup.Cells.NotNull())
                yield return new WeightedPreflopCell { Cell = cell.Cell, Weight = 1 };

            //all other groups has other weights
            foreach (var group in groups.NotEqual(topGroup))
            foreach (var cell in group.Cells.NotNull())
                yield return new WeightedPreflopCell { Cell = cell.Cell, Weight = group.AverageHandsCount / topGroup.AverageHandsCount };
        }
    }
}
