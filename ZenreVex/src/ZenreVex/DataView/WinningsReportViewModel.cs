// ReSharper disable once CheckNamespace
namespace ZenreVex.DataView
{
    using System.Collections.ObjectModel;
    using System.Windows.Data;
    using System.Windows.Input;
    using Common;
    using DataModel;
    using global::Common;

    public partial class WinningsReportViewModel : ReportViewModel
    {
        /// <summary>
        /// FirstColumnSorter, Players and FirstColumnHeader raise no change notification, so
        /// bindings do not see values set after they first read them.
        /// </summary>
        private ICustomSorter firstColumnSorter;
        private IPlayersProvider players;
        /// <summary>
        /// Readonly; Update passes it to GetRows, where it picks the group key for each hand, and a
        /// null key excludes the hand.
        /// </summary>
        private readonly IReportGroupPolicy groupPolicy;
        private string firstColumnHeader;
        /// <summary>
        /// Update refills this collection in place with Clear and AddRange, so the instance and its
        /// bindings stay the same across updates.
        /// </summary>
        private ObservableCollection<WinningsReportRow> rows;
        private ListCollectionView rowsView;
        private WinningsData summary;
        /// <summary>
        /// Exposed through the property named IReportRowTitleConverter.
        /// </summary>
        private IReportRowTitleConverter converter;
        private WinningsReportRow selectedRow;
        private WinGraphReportViewModel selectedRowGraph;
        private RelayCommand<WinningsReportRow> exportHandsFromRowCommand;
        private RelayCommand<WinningsReportRow> showHandsCommand;

        public ICustomSorter FirstColumnSorter
        {
            get => firstColumnSorter;
            set => firstColumnSorter = value;
        }

        public IPlayersProvider Players
        {
            get => players;
            set => players = value;
        }

        public string FirstColumnHeader
        {
            get => firstColumnHeader;
            set => firstColumnHeader = value;
        }

        public ObservableCollection<WinningsReportRow> Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged(nameof(Rows));
            }
        }

        public ListCollectionView RowsView
        {
            get => rowsView;
            set
            {
                rowsView = value;
                RaisePropertyChanged(nameof(RowsView));
            }
        }

        public WinningsData Summary
        {
            get => summary;
            set
            {
                summary = value;
                RaisePropertyChanged(nameof(Summary));
            }
        }

        public IReportRowTitleConverter IReportRowTitleConverter
        {
            get => converter;
            set
            {
                converter = value;
                RaisePropertyChanged(nameof(IReportRowTitleConverter));
            }
        }

        public WinningsReportRow SelectedRow
        {
            get => selectedRow;
            set
            {
                // Compares references, so the graph is rebuilt only when the selection actually
                // changes, while PropertyChanged is raised on every set. Setting null from a
                // non-null row clears the graph through UpdateSelectedRowGraph.
                bool changeSelectedCell = selectedRow != value;
                selectedRow = value;
                RaisePropertyChanged(nameof(SelectedRow));
                if (changeSelectedCell)
                {
                    UpdateSelectedRowGraph(value);
                }
            }
        }

        public WinGraphReportViewModel SelectedRowGraph
        {
            get => selectedRowGraph;
            set
            {
                selectedRowGraph = value;
                RaisePropertyChanged(nameof(SelectedRowGraph));
            }
        }

        /// <summary>
        /// Each read creates a new RelayCommand, so every binding read gets its own instance.
        /// </summary>
        public ICommand ExportAllHandsCommand => new RelayCommand(ExportAllHandsExecute);

        /// <summary>
        /// This property and ShowHandsCommand have no default here and stay null unless they are
        /// assigned.
        /// </summary>
        public RelayCommand<WinningsReportRow> ExportHandsFromRowCommand
        {
            get => exportHandsFromRowCommand;
            set => exportHandsFromRowCommand = value;
        }

        public RelayCommand<WinningsReportRow> ShowHandsCommand
        {
            get => showHandsCommand;
            set => showHandsCommand = value;
        }
    }
}
