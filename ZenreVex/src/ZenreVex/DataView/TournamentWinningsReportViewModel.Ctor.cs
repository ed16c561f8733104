using System.Collections.ObjectModel;
using System.Windows.Data;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
	public partial class TournamentWinningsReportViewModel
	{
		/// <summary>
		/// A tournament report of winnings by group: each tournament of the player's summaries (its info from the
		/// tournaments' repository) goes to the row of the group the policy gives it, within the date range last applied
		/// to the report's type; the converter names the rows, the sorter orders them by their first column, whose header
		/// is given.
		/// </summary>
		public TournamentWinningsReportViewModel(ReportTypes type, ITournamentSummaryGroupPolicy groupPolicy,
			IReportRowTitleConverter converter, IPlayersProvider players, ICustomSorter firstColumnSorter, string firstColumnHeader)
		{
			Type = type;
			IsTourney = true;
			this.groupPolicy = groupPolicy;
			IReportRowTitleConverter = converter;
			Players = players;
			FirstColumnSorter = firstColumnSorter;
			FirstColumnHeader = firstColumnHeader;
			tournamentRepository = Workflow.Get<TournamentInfoRepository>();

			// The range configured for this report type becomes both the last applied range and
			// the dialog's model, so the first Update, which reads the dialog's model, uses it.
			var dateRange = ConfigReports.I.GetDateRange(type, true);
			DateRangeDialog.LastAppliedDateRange = dateRange;
			DateRangeDialog.SetModel(dateRange);

			Rows = new ObservableCollection<TournamentWinningsRow>();
			// RowsView wraps Rows, so Update's clearing and refilling of Rows shows in the view. A
			// custom sort is set only when a sorter is given; otherwise rows keep the order of
			// Rows.
			RowsView = new ListCollectionView(Rows);
			if (firstColumnSorter != null)
				RowsView.CustomSort = firstColumnSorter;

			ExportHandsFromRowCommand = new RelayCommand<TournamentWinningsRow>(ExportHandsFromRow);
			ShowHandsCommand = new RelayCommand<TournamentWinningsRow>(ShowHands);
		}
	}
}
