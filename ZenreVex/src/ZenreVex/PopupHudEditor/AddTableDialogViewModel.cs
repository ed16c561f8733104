using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The "add table" dialog of the editor and of a stat page: a size to type in (columns and rows) and the last
    /// sizes added (ConfigPopupHudEditor.LastAddedTableSizes) to pick again; the table goes to the IAddTable given.
    /// </summary>
    public class AddTableDialogViewModel : ObservableObject
    {
        /// <summary>How many of the last sizes are kept.</summary>
        public const int LastSizesCount = 5;

        /// <summary>
        /// Receives every table added here, whether its size was typed in or picked from the last
        /// sizes.
        /// </summary>
        private readonly IAddTable addTable;
        private int columns;
        private int rows;

        public AddTableDialogViewModel(IAddTable addTable)
        {
            this.addTable = addTable;
            // Only the first LastSizesCount saved sizes are shown, even if the saved list holds
            // more.
            LastSizes = new ObservableCollection<TableSize>(ConfigPopupHudEditor.I.LastAddedTableSizes.Take(LastSizesCount));
            // The dialog starts at the most recent size; with none saved it starts at 16 columns
            // by 12 rows.
            var size = LastSizes.FirstOrDefault() ?? new TableSize(16, 12);
            columns = size.Columns;
            rows = size.Rows;
            // A typed size can be added only when both columns and rows are at least 1.
            AddTableCommand = new RelayCommand(() => AddTable(Columns, Rows), () => Columns > 0 && Rows > 0);
            AddLastSizeCommand = new RelayCommand<TableSize>(x => AddTable(x.Columns, x.Rows), x => x != null);
        }

        public ObservableCollection<TableSize> LastSizes { get; }

        public int Columns
        {
            get => columns;
            set
            {
                columns = value;
                RaisePropertyChanged(nameof(Columns));
            }
        }

        public int Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged(nameof(Rows));
            }
        }

        public ICommand AddTableCommand { get; }

        public ICommand AddLastSizeCommand { get; }

        /// <summary>Adds the table and puts its size first among the last sizes (saved with the editor's settings).</summary>
        public void AddTable(int tableColumns, int tableRows)
        {
            addTable.AddTable(tableColumns, tableRows);

            var size = new TableSize(tableColumns, tableRows);
            var lastSizes = ConfigPopupHudEditor.I.LastAddedTableSizes;
            // Sizes equal to the new one are removed first, so adding a size again moves it to the
            // front instead of listing it twice.
            lastSizes.RemoveAll(x => x.Equals(size));
            lastSizes.Insert(0, size);
            // Keeps only the newest LastSizesCount: with 5 kept, adding a sixth size drops the one
            // at index 5.
            if (lastSizes.Count > LastSizesCount)
                lastSizes.RemoveRange(LastSizesCount, lastSizes.Count - LastSizesCount);
            ConfigPopupHudEditor.I.Save();

            // The shown list is rebuilt from the saved one so both have the same order.
            LastSizes.Clear();
            lastSizes.ForEach(LastSizes.Add);
        }
    }
}
