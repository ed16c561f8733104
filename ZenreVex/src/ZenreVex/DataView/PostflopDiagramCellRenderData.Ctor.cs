using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramCellRenderData
    {
        /// <summary>
        /// A cell of the postflop diagram for one group: it starts where the cells before it end; across, its width is
        /// its share of the diagram's hands (or an equal share of the groups shown); upright, the cells are equally
        /// wide and each is as high as its hands against the largest group. The options are the content's own when
        /// it has personal ones, else the postflop diagram config's.
        /// </summary>
        public PostflopDiagramCellRenderData(PostflopDiagramCellContent content, PostflopDiagramCellDataProxy cellData,
            PostflopDiagramDataProxy data, List<PostflopDiagramCellRenderData> previousCells)
        {
            var config = ConfigPostflopDiagram.I;
            // Personal options on the content replace the config for all four display switches.
            // The font size always comes from the config.
            var personal = content.IsOptionsPersonal();
            IsVertical = personal ? content.IsVertical : config.IsVertical;
            IndicatorsHasEqualSizes = personal ? content.IndicatorsHasEqualSizes : config.IndicatorsHasEqualSizes;
            ShowHandsCount = personal ? content.ShowHandsCount : config.ShowHandsCount;
            ShowPercents = personal ? content.ShowPercents : config.ShowPercents;

            FilterGroupId = cellData.FilterGroupId;
            FilterGroup = cellData.FilterGroup;
            HandsCount = cellData.HitedHandsCount;
            Background = FilterGroup?.Color;
            HandsCountFontSize = config.HandsCountFontSize;
            HandsCountForeground = "Black";
            // Percent of the diagram's hands, rounded, and 0 when it has none. Math.Round sends
            // halves to even, so 7 of 30 gives 23 and 1 of 8 (12.5) gives 12.
            Percents = data.TotalHands == 0 ? 0 : (int)Math.Round(HandsCount * 100.0 / data.TotalHands);

            // Only groups with hands count as shown. The divisor is at least 1, so with no groups
            // shown a share is 1.
            var shownCells = data.ListCellDataProxies.Where(x => x.HitedHandsCount > 0).ToList();
            var shownCount = Math.Max(1, shownCells.Count);
            if (IsVertical)
            {
                // Vertical: equal widths, with height relative to the largest group. For example,
                // 5 hands against a largest group of 20 gives 0.25.
                var maxCount = shownCells.Count == 0 ? 1 : shownCells.Max(x => x.HitedHandsCount);
                RelativeWidth = 1.0 / shownCount;
                RelativeHeight = IndicatorsHasEqualSizes ? 1.0 : (double)HandsCount / maxCount;
            }
            else
            {
                // Horizontal: width is the share of all hands, so 5 of 20 gives 0.25. Equal sizes,
                // or a diagram with no hands, fall back to an equal share of the shown groups.
                RelativeWidth = IndicatorsHasEqualSizes || data.TotalHands == 0
                    ? 1.0 / shownCount
                    : (double)HandsCount / data.TotalHands;
                RelativeHeight = 1.0;
            }

            // Starts where the previous cells end, so they must be passed in drawing order. Null
            // makes this the first cell, at 0.
            RelativeStartPointX = previousCells?.Sum(x => x.RelativeWidth) ?? 0;
        }
    }
}
