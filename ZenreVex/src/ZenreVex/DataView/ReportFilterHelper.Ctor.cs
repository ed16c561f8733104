using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public partial class ReportFilterHelper
    {
        /// <summary>
        /// Applies a report filter to the player's hands in date order. The length of the current session is followed
        /// only when the filter limits it; the tournament and rebuy parts are checked only in tournament mode and when set.
        /// </summary>
        public ReportFilterHelper(ReportFilter reportFilter, bool tournamentsMode, PlayerStatisticsData playerStatisticsData)
        {
            _reportFilter = reportFilter;
            _tournamentsMode = tournamentsMode;
            _playerStatisticsData = playerStatisticsData;

            // When the session length range overlaps the default one, the filter places no limit
            // on session length, so no session length is followed.
            _allHandsMode = reportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes
                .Overlaps(ReportHandDataFilter.Default.CurrentSessionLengthMinutes);
            _tournamentInfoFilterHitsAllHands = reportFilter.TournamentInfoFilter.HitsAllHands();
            _rebuysRangeHitsAllHands = reportFilter.IsRebuysRangeDefault;

            // The repository is fetched only when ProcessReportHandData will query it, which needs
            // tournament mode and a non-default tournament filter.
            if (tournamentsMode && !_tournamentInfoFilterHitsAllHands)
                _tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
        }
    }
}
