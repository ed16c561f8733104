/*
 * Holds, as plain public fields with no behaviour, the values one postflop diagram cell is drawn
 * from: relative size and start point, its filter group, a hands count, string colours,
 * orientation and a percent value.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramCellRenderData
    {
        #region Члены

        /// <summary>
        /// В процентах от 0 до 1 общей ширины, которая будет у грида.
        /// </summary>
        public double RelativeWidth;
        public double RelativeHeight;
        public double RelativeStartPointX;
        public int FilterGroupId;
        public FilterGroup FilterGroup;
        public int HandsCount;
        public bool ShowHandsCount;
        public double HandsCountFontSize;
        public string HandsCountForeground;
        public string Background;
        public bool IsVertical;
        public bool IndicatorsHasEqualSizes;
        public bool ShowPercents;
        public int Percents;

        #endregion
    }
}
