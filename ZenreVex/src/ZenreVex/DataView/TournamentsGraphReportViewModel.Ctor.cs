using Common;
using ZenreVex.Config;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    public partial class TournamentsGraphReportViewModel
    {
        /// <summary>
        /// The graph of the player's tournaments (their infos from the tournaments' repository) in the main currency,
        /// within the date range last applied to the tournaments' graphs.
        /// </summary>
        public TournamentsGraphReportViewModel()
        {
            Type = ReportTypes.Graphs;
            IsTourney = true;
            // The currency is read once, so the graph keeps the main currency that was set when
            // this report was built.
            currencies = ConfigCurrencies.I.MainCurrency;
            tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();

            // The range configured for graphs becomes both the last applied range and the dialog's
            // model, so the first Update uses it.
            var dateRange = ConfigReports.I.GetDateRange(Type, true);
            DateRangeDialog.LastAppliedDateRange = dateRange;
            DateRangeDialog.SetModel(dateRange);
        }
    }
}
