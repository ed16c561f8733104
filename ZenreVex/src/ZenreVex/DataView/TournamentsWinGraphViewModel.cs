/*
 * Backs a tournament results graph view that shows either cumulative net winnings per tournament
 * or a hand-by-hand chips graph, depending on the options mode. The constructor wires the options'
 * change event to save settings and refresh. Load picks the mode, builds the matching graph and
 * summary, and publishes them through change-notifying properties, with IsLoading set around the
 * work. Hand rows are taken from the constructor list or, when that is null, fetched at most once
 * through the optional provider and then cached for later loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView {
    public class TournamentsWinGraphViewModel : ObservableObject, IRequireLoad {
        private readonly List<PlayerTournamentSummary> tournamentSummaries;
        /// <summary>
        /// Hand rows for the chips graph; when not supplied, null until first needed, then filled
        /// from the provider or an empty list and reused afterwards.
        /// </summary>
        private List<ReportHandData> cachedReportHandDatas;
        private readonly Func<List<ReportHandData>> reportHandDatasProvider;
        /// <summary>
        /// Currency for the net-winnings graph; replaced from the options whenever their amount
        /// units are a currency.
        /// </summary>
        private Currencies graphCurrency;

        private TournamentWinGraphSummary tournamentSummary;
        private WinGraphSummary chipsGraphSummary;

        private TournamentWinGraphOptionsViewModel options;
        private GraphViewModel graph;
        private WinGraphViewModel chipsGraph;

        private bool isLoading;

        public TournamentWinGraphSummary Summary
        {
            get { return tournamentSummary; }
            set
            {
                tournamentSummary = value;
                RaisePropertyChanged ( "Summary" );
            }
        }

        public WinGraphSummary ChipsGraphSummary
        {
            get { return chipsGraphSummary; }
            set
            {
                chipsGraphSummary = value;
                RaisePropertyChanged ( "ChipsGraphSummary" );
            }
        }

        public TournamentWinGraphOptionsViewModel Options
        {
            get { return options; }
            set
            {
                options = value;
                RaisePropertyChanged ( "Options" );
            }
        }

        public GraphViewModel Graph
        {
            get { return graph; }
            set
            {
                graph = value;
                RaisePropertyChanged ( "Graph" );
            }
        }

        public WinGraphViewModel ChipsGraph
        {
            get { return chipsGraph; }
            set
            {
                chipsGraph = value;
                RaisePropertyChanged ( "ChipsGraph" );
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged ( "IsLoading" );
            }
        }

        public TournamentsWinGraphViewModel(List<PlayerTournamentSummary> summaries, List<ReportHandData> reportHandDatas, Currencies currency,
            Func<List<ReportHandData>> getReportHandDatas = null)
        {
            if ( summaries == null )
            {
                throw new ArgumentNullException ( "summaries" );
            }
            tournamentSummaries = summaries;
            cachedReportHandDatas = reportHandDatas;
            reportHandDatasProvider = getReportHandDatas;

            // When Points is passed, the initial graph currency is Dollar instead.
            graphCurrency = currency == Currencies.Points ? Currencies.Dollar : currency;

            Options = new TournamentWinGraphOptionsViewModel ( ConfigWinGraphOptions.I.TournamentOptions, createSummary: true );
            // An options change does nothing unless some graph is shown; otherwise the options are
            // saved, then the reload goes to the ReloadRequested subscriber if there is one, or
            // runs here in the background.
            Options.GraphOptionsChanged += async () =>
            {
                var model = Options.GetModel();
                if ( model.IsAnyGraphShown() )
                {
                    if ( model.AmountUnits.IsCurrency() )
                    {
                        graphCurrency = model.AmountUnits.ToCurrencyOrCatch();
                    }
                    ConfigWinGraphOptions.I.SetOptions ( model, true ).Save();
                    if ( ReloadRequested != null )
                    {
                        ReloadRequested();
                    }
                    else
                    {
                        await LoadAsync();
                    }
                }
            };
        }

        /// <summary>
        /// Pairs each summary with its tournament info from the repository, blocking until the
        /// repository has loaded, and turns the helper's normalized points into a single net-won
        /// line. The X range spans the tournament count, while the Y range is the padded amount
        /// range from the helper.
        /// </summary>
        private static GraphViewModel CreateGraph(List<PlayerTournamentSummary> summaries, Currencies currency, out TournamentWinGraphSummary summary)
        {
            var rep = Workflow.Get<TournamentInfoRepository>();
            rep.WaitUntilLoaded();

            var tournamentWinningsGraphViewData = TournamentsWinningsGraphHelper.GetViewData (
                summaries.Select ( x => new Tuple<PlayerTournamentSummary, TournamentInfo> ( x, rep.Get ( x.TournamentId ) ) ).ToList (),
                currency,
                out summary);

            return new GraphViewModel (
                graphLines: new List<GraphLineViewModel>
                {
                    new GraphLineViewModel(
                        points: tournamentWinningsGraphViewData.Points,brush: "#11bb73",graphName:Properties.Poker.NetWon )
                },
                verticalGridLines: tournamentWinningsGraphViewData.VerticalGridLines,
                horizontalGridLines: tournamentWinningsGraphViewData.HorizontalGridLines,
                unitsX: Properties.Poker.Tournaments,
                unitsY: currency.ToAbbreviation(),
                rangeX: new Range ( 0, tournamentWinningsGraphViewData.TournamensCount ),
                rangeY: tournamentWinningsGraphViewData.AmountRange
            );
        }

        public async Task LoadAsync()
        {
            // Runs Load on a task started through the task factory, so property changes are raised
            // from that task rather than from the caller's thread.
            await Task.Factory.StartNew ( Load );
        }

        public void Load()
        {
            IsLoading = true;
            // The mode decides which pair of properties changes: ChipsGraph and ChipsGraphSummary,
            // or Graph and Summary; the other pair keeps its earlier value.
            if ( Options.IsHandWinningsMode )
            {
                var model = Options.GetModel();
                // The ?? chain uses the cached rows first, then calls the provider and stores its
                // result, falling back to an empty list when there is no provider or it returns
                // null, so later loads do not call the provider again.
                ChipsGraph = WinGraphReportViewModel.GetGraph (
                    winGraphOptions: model,
                    graphPointDatas: cachedReportHandDatas ?? ( cachedReportHandDatas = reportHandDatasProvider?.Invoke () ?? new List<ReportHandData>() ),
                    summary: out WinGraphSummary summary
                );

                ChipsGraphSummary = summary;
            }
            else
            {
                Graph = CreateGraph ( tournamentSummaries, graphCurrency, out TournamentWinGraphSummary summary );
                Summary = summary;
            }
            IsLoading = false;
        }

        public void Reload()
        {
            Load();
        }

        /// <summary>
        /// Raised instead of loading directly after an options change whenever it has a subscriber,
        /// leaving the refresh to the owner.
        /// </summary>
        public event Action ReloadRequested;
    }
}
