/*
 * Rebuilds a tournament win graph from the player's summaries and tournament hand data, narrowed
 * by the active report filter and date range. Update reads the filter and dates, then filters and
 * builds the graph on a background task, holding Psd's lock while reading. After the await, it
 * assigns Graph and sets the hand-data filter's visibility from the graph's amount units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.Database;
using ZenreVex.DataModel;
using System.Threading;
using System.Windows.Controls;

using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class TournamentsGraphReportViewModel : ReportViewModel
    {
        private readonly Currencies currencies;
        
        private TournamentInfoRepository tournamentInfoRepository;

        private TournamentsWinGraphViewModel _graph;
        public TournamentsWinGraphViewModel Graph
        {
            get => _graph;
            set { _graph = value; RaisePropertyChanged(nameof(Graph)); }
        }

        public async override void Update()
        {
            // Without tournament summaries nothing happens and the update flags keep their
            // previous values.
            if (Psd?.TournamentSummaries != null)
            {
                IsUpdated = false;
                IsUpdating = true;
                CancellationTokenSource = new CancellationTokenSource();

                var reportFilter = FilterState.ActiveFilter;
                // A missing filter counts as hitting every tournament.
                var isFilterHitsAllHands = reportFilter?.HitsAllTournaments() ?? true;
                var dateRange = DateRangeDialog.GetModel();
                var isAllTime = dateRange.AllTime;
                Graph = await Task.Factory.StartNew(() =>
                {
                    List<PlayerTournamentSummary> summaries;
                    List<ReportHandData> handDatas;
                    lock (Psd)
                    {
                        // There are three cases: the tournament filter applies together with the
                        // dates, only the dates apply, or the sorted list is used as is.
                        if (!isFilterHitsAllHands)
                        {
                            summaries = Psd.TournamentSummaries.GetAllSummariesSorted().Where(x => (isAllTime || dateRange.Intersects(x.DateStart, x.DateEnd)) && reportFilter.HitsTournament(x, tournamentInfoRepository.Get(x.TournamentId))).ToList();
                        } else if (!isAllTime)
                        { 
                            summaries = Psd.TournamentSummaries.GetAllSummariesSorted().Where(x => dateRange.Intersects(x.DateStart, x.DateEnd)).ToList();
                        } else
                        { 
                            summaries = Psd.TournamentSummaries.GetAllSummariesSorted();
                        }
                        // The comparison with false sends both a null filter and one that hits all
                        // hands down this branch, so ReportHandDataFilter is used only when
                        // HitsAllHands returns false.
                        if (reportFilter?.HitsAllHands() != false)
                        {
                            if (isAllTime)
                            {
                                // If ReportData or TourneysDatas is null, handDatas stays null and
                                // is passed to the graph that way.
                                handDatas = Psd.ReportData?.TourneysDatas?.ToList();
                            } else { 
                                handDatas = Psd.ReportData?.TourneysDatas?.Where(x => dateRange.Hits(x.Date)).ToList();
                            }
                        }
                        else
                        {
                            if (isAllTime)
                            {
                                handDatas = Psd.ReportData?.TourneysDatas?.Where(x => reportFilter.ReportHandDataFilter.Hits(x)).ToList();
                            } else 
                            {
                                handDatas = Psd.ReportData?.TourneysDatas?.Where(x => dateRange.Hits(x.Date) && reportFilter.ReportHandDataFilter.Hits(x)).ToList();
                            }
                        }
                    }
                    // The graph is built and loaded inside the task, so only the finished graph is
                    // assigned to Graph.
                    var graph = new TournamentsWinGraphViewModel(summaries, handDatas, currencies, null);
                    graph.Load();
                    return graph;
                });
                // The hand-data filter is shown only for big-blind or chip units, and the handler
                // keeps this in step when the graph options change.
                FilterState.ReportFilter.IsReportHandDataFilterVisibble = Graph.Options.AmountUnits == AmountUnits.BigBlind || Graph.Options.AmountUnits == AmountUnits.Chip;
                Graph.Options.GraphOptionsChanged += () =>
                {
                    FilterState.ReportFilter.IsReportHandDataFilterVisibble = Graph.Options.AmountUnits == AmountUnits.BigBlind || Graph.Options.AmountUnits == AmountUnits.Chip;
                };
                // If the task throws, the await rethrows and these flags are not reset.
                IsUpdating = false;
                IsUpdated = true;
            }
        }
    }
}
