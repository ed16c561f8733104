/*
 * View model for a grid of cells used to pick a table size by selecting a rectangle anchored at
 * the top-left cell. SelectCells marks every cell inside the given zero-based column and row
 * bounds and stores the resulting counts, and UnselectAll clears both the cells and the counts.
 * GetTableSize works the size out again from the largest selected column and row, and
 * RaiseUserSelectedTableSizeEvent hands that size to UserSelectedTableSize listeners. The command
 * properties are plain settable slots that raise no change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class TableSizeSelectionGridViewModel : ObservableObject
    {
        #region Events

        public event EventHandler<TableSizeEventArgs> UserSelectedTableSize;

        #endregion

        #region Fields

        /// <summary>
        /// CanExecuteSelectCommand reads this cell's IsSelected, so it must be assigned before that
        /// check runs.
        /// </summary>
        public TableSizeSelectionCellViewModel LeftTopCell;
        private int rows;
        private int columns;
        private int selectedRows;
        private int selectedColumns;
        private ObservableCollection<TableSizeSelectionCellViewModel> cells;
        private ICommand clickCommand;
        private ICommand unselectAllCommand;
        private RelayCommand<TableSizeSelectionCellViewModel> selectCellCommand;
        private ICommand selectCommand;

        #endregion

        #region Properties

        public int Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged("Rows");
            }
        }

        public int Columns
        {
            get => columns;
            set
            {
                columns = value;
                RaisePropertyChanged("Columns");
            }
        }

        public int SelectedRows
        {
            get => selectedRows;
            set
            {
                selectedRows = value;
                RaisePropertyChanged("SelectedRows");
            }
        }

        public int SelectedColumns
        {
            get => selectedColumns;
            set
            {
                selectedColumns = value;
                RaisePropertyChanged("SelectedColumns");
            }
        }

        public ObservableCollection<TableSizeSelectionCellViewModel> Cells
        {
            get => cells;
            set
            {
                cells = value;
                RaisePropertyChanged("Cells");
            }
        }

        /// <summary>
        /// Like the other command properties, this raises no PropertyChanged, so a binding only
        /// sees a value assigned before it first reads the property.
        /// </summary>
        public ICommand ClickCommand {
            get => clickCommand;
            set => clickCommand = value;
        }

        public ICommand UnselectAllCommand {
            get => unselectAllCommand;
            set => unselectAllCommand = value;
        }

        public RelayCommand<TableSizeSelectionCellViewModel> SelectCellCommand {
            get => selectCellCommand;
            set => selectCellCommand = value;
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Bounds are zero-based and counts are one-based; e.g. maxColumn 2 and maxRow 1 give
        /// SelectedColumns 3 and SelectedRows 2, select the 6 cells with column ≤ 2 and row ≤ 1,
        /// and deselect every other cell. Cells must be non-null.
        /// </summary>
        public void SelectCells(int maxColumn, int maxRow)
        {
            SelectedRows = maxRow + 1;
            SelectedColumns = maxColumn + 1;
            foreach (TableSizeSelectionCellViewModel cell in Cells)
            {
                if (cell.Row <= maxRow && cell.Column <= maxColumn)
                {
                    cell.IsSelected = true;
                }
                else
                {
                    cell.IsSelected = false;
                }
            }
        }

        public void UnselectAll()
        {
            SelectedRows = 0;
            SelectedColumns = 0;
            foreach (TableSizeSelectionCellViewModel cell in Cells)
            {
                cell.IsSelected = false;
            }
        }

        #endregion

        #region Commands

        public ICommand SelectCommand {
            get => selectCommand;
            set => selectCommand = value;
        }

        #endregion

        #region Private methodes

        /// <summary>
        /// The column maximum is passed before the row maximum; e.g. selected cells up to column 2
        /// and row 1 give TableSize(3, 2). LINQ Max throws InvalidOperationException when no cell
        /// is selected.
        /// </summary>
        private TableSize GetTableSize()
        {
            return new TableSize(
                Cells.Where(x => x.IsSelected).Max(x => x.Column) + 1,
                Cells.Where(x => x.IsSelected).Max(x => x.Row) + 1);
        }

        private void RaiseUserSelectedTableSizeEvent()
        {
            // Invoke is called directly, so at least one handler must be subscribed when this
            // runs.
            UserSelectedTableSize.Invoke(this, new TableSizeEventArgs
            {
                TableSize = this.GetTableSize()
            });
        }

        private bool CanExecuteSelectCommand()
        {
            return LeftTopCell.IsSelected;
        }

        private void OnSelectCommand(TableSizeSelectionCellViewModel cell)
        {
            // Column comes before row here because that is the parameter order SelectCells
            // expects.
            this.SelectCells(cell.Column, cell.Row);
        }

        #endregion
    }
}
