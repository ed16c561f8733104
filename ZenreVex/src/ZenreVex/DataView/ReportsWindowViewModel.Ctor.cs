using System.Collections.ObjectModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataView.Reports.Policies;
using ZenreVex.Import;

namespace ZenreVex.DataView
{
	public partial class ReportsWindowViewModel
	{
		/// <summary>
		/// The reports window: the player dialog (whose player or alias chosen the reports are built on, the last one
		/// chosen at the start), the cash reports of winnings by game, position, tables played at once, room, stack size,
		/// fish count and big blind and the cash hands' graph, the tournament reports of winnings by tournament type,
		/// buy-in, room and stack size, the tournaments' graph and the last tournaments, each report with the filters last
		/// kept for it; the tab last chosen; a hand auto-imported for the player asks for a refresh. The grouping of each
		/// report is its policy's, its first column's header and order its sorter's (the policies, converters and sorters
		/// the reports' files hold).
		/// </summary>
		public ReportsWindowViewModel()
		{
			tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
			playersRepository = Workflow.Get<PlayersRepository>();
			// PlayerDialog must be set before the reports are built, since every report takes it.
			PlayerDialog = new PlayerDialogViewModel(this);

			ReportViewModel Winnings(ReportTypes type, IReportGroupPolicy policy, IReportRowTitleConverter converter, bool isTourney,
				ICustomSorter sorter, string header) =>
				new WinningsReportViewModel(type, policy, converter, isTourney, PlayerDialog, sorter, header);

			// The order is the tab order, and entry 0 is selected at start. Rooms and StackSizes
			// also appear among the tournament reports, told apart by IsTourney.
			CashReports = new ObservableCollection<ReportViewModel>
			{
				Winnings(ReportTypes.Results, new ResultsReportPolicy(), null, false, new ResultsReportSorter(), Properties.Poker.GameType),
				Winnings(ReportTypes.Positions, new PositionsReportPolicy(), null, false, new PositionsReportSorter(), Properties.Poker.Position),
				Winnings(ReportTypes.PositionsFullRing, new PositionsFullRingReportPolicy(), null, false, new PositionsReportSorter(), Properties.Poker.Position),
				new MultiTableReportViewModel(false, PlayerDialog) { FirstColumnHeader = Properties.Poker.NumberOfTables },
				Winnings(ReportTypes.Rooms, new RoomsReportPolicy(), null, false, null, Properties.Poker.Room),
				Winnings(ReportTypes.StackSizes, new StackSizesReportPolicy(StackSizesReportPolicy.CashReportStacksizes),
					new StacksizeReportRowTitleConverter(), false, new StacksizeReportSorter(), Properties.Poker.Stacksize),
				Winnings(ReportTypes.FishCount, new FishCountReportPolicy(), null, false, new FishCountReportSorter(), Properties.Poker.FishCount),
				Winnings(ReportTypes.BbAmount, new BbAmountReportPolicy(), null, false, null, Properties.Poker.BigBlindSize),
				new GraphReportViewModel()
			};
			ReportViewModel TournamentWinnings(ReportTypes type, ITournamentSummaryGroupPolicy policy, IReportRowTitleConverter converter,
				ICustomSorter sorter, string header) =>
				new TournamentWinningsReportViewModel(type, policy, converter, PlayerDialog, sorter, header);

			// The stack-size entry here is a winnings report with the tournament ranges and
			// isTourney true. Its config entries therefore stay apart from the cash one's.
			TournamentReports = new ObservableCollection<ReportViewModel>
			{
				TournamentWinnings(ReportTypes.TournamentsResults, new TournamentTypeReportGroupPolicy(), null, new TournamentTypeSorter(),
					Properties.Poker.TournamentType),
				TournamentWinnings(ReportTypes.BuyIns, new BuyInGroupPolicy(), new BuyinsReportRowTitleConverter(), new BuyinReportSorter(),
					Properties.Poker.BuyIn),
				TournamentWinnings(ReportTypes.Rooms, new RoomsTournamentsReportGroupPolicy(), null, null, Properties.Poker.Room),
				Winnings(ReportTypes.StackSizes, new StackSizesReportPolicy(StackSizesReportPolicy.TourneysReportStacksizes),
					new StacksizeReportRowTitleConverter(), true, new StacksizeReportSorter(), Properties.Poker.Stacksize),
				new TournamentsGraphReportViewModel(),
				new LastTournamentsReportViewModel()
			};
			// Runs after both lists exist. Each report gets the filters the config last kept for
			// its type and kind.
			foreach (var report in CashAndTournamentReports())
				report.FilterState = new ReportFilterStateViewModel(report, ConfigReports.I.GetLastFiltersInfo(report.Type, report.IsTourney));

			// Both lists start at their first report. Only which list is shown comes from the
			// config.
			selectedCashReport = CashReports[0];
			selectedTournamentReport = TournamentReports[0];
			isCashReportsSelected = ConfigReports.I.IsCashReportsSelected;
			selectedReport = isCashReportsSelected ? selectedCashReport : selectedTournamentReport;
			// CanRefresh decides whether the command is enabled, and the command parameter is
			// ignored.
			RefreshCommand = new RelayCommand<object>(RefreshButton_Click, _ => CanRefresh());
			// Hands auto-imported for the player reach OnHandAdded from this point on.
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAdded);
			// The first refresh runs only after the selections and filter states are set.
			Refresh();
		}
	}
}
