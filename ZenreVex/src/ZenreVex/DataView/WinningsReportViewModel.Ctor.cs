// ReSharper disable once CheckNamespace
namespace ZenreVex.DataView
{
    using System.Collections.ObjectModel;
    using System.Windows.Data;
    using Common;
    using Config;
    using global::Common;

    public partial class WinningsReportViewModel
    {
        /// <summary>
        /// A report of winnings by group: each hand of the player's report data goes to the row of the group the
        /// policy gives it (a report that makes its rows itself passes none), within the date range last applied to
        /// the report's type; the converter names the rows, the sorter orders them by their first column, whose
        /// header is given.
        /// </summary>
        public WinningsReportViewModel(ReportTypes type, IReportGroupPolicy groupPolicy, IReportRowTitleConverter converter,
            bool isTourney, IPlayersProvider players, ICustomSorter firstColumnSorter, string firstColumnHeader)
        {
            Type = type;
            IsTourney = isTourney;
            this.groupPolicy = groupPolicy;
            IReportRowTitleConverter = converter;
            Players = players;
            FirstColumnSorter = firstColumnSorter;
            FirstColumnHeader = firstColumnHeader;

            // The date range is the one last saved for this report type and game kind. It becomes
            // both the last applied range and the dialog's model, so the dialog opens on the range
            // in use.
            var dateRange = ConfigReports.I.GetDateRange(type, isTourney);
            DateRangeDialog.LastAppliedDateRange = dateRange;
            DateRangeDialog.SetModel(dateRange);

            Rows = new ObservableCollection<WinningsReportRow>();
            // RowsView wraps Rows, so rows added to Rows appear in it. Without a sorter the view
            // keeps the order of Rows.
            RowsView = new ListCollectionView(Rows);
            if (firstColumnSorter != null)
                RowsView.CustomSort = firstColumnSorter;

            ExportHandsFromRowCommand = new RelayCommand<WinningsReportRow>(ExportHandsFromRowExecute);
            ShowHandsCommand = new RelayCommand<WinningsReportRow>(ShowHandsExecute);
        }
    }
}
