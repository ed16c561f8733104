namespace ZenreVex.DataModel
{
    public partial class PlayerWinningsSummary
    {
        /// <summary>Nothing won yet, in cash games or tournaments.</summary>
        public PlayerWinningsSummary()
        {
            // Both parts exist from the start, so TotalHandsCount never reads a null part.
            CashWinData = new PlayerStatisticsWinData();
            TournamentsWinData = new TournamentsWinData();
        }
    }
}
