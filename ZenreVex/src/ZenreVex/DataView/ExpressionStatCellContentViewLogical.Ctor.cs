using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class ExpressionStatCellContentViewLogical
    {
        /// <summary>
        /// An expression stat cell: the stat's value evaluated on the player's statistics, in the cell's font,
        /// coloured by its ranges, and placed by the cell's alignment.
        /// </summary>
        public ExpressionStatCellContentViewLogical(StatCellContent<ExpressionStat> statCellContent, StatisticsViewData statisticsViewData, StatisticsViewContext context)
        {
            _statCellContent = statCellContent;
            _statisticsViewData = statisticsViewData;
            _context = context;
            HorizontalAlignment = statCellContent.HorizontalAlignment;
            VerticalAlignment = statCellContent.VerticalAlignment;
            // Alignment is copied before Update, and the first text and colour are computed here,
            // so the cell is ready without another call.
            Update();
        }
    }
}
