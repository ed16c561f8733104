namespace ZenreVex.DataView
{
    public partial class NotesIconViewLogical
    {
        /// <summary>The notes icon of the player whose statistics are shown.</summary>
        public NotesIconViewLogical(StatisticsViewData statisticsViewData, StatisticsViewContext context)
        {
            // Both are kept for GetRootView, which builds the icon's view model from them.
            this.statisticsViewData = statisticsViewData;
            this.context = context;
        }
    }
}
