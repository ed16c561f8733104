/*
 * Holds the editable state of a stats table (its cells, row and column counts, selection, focused
 * cell, editing commands and display flag) and copies it to and from a StatsTable model. SetModel
 * fills the view model from a model, adding each cell through AddCellFromModel before setting the
 * counts and the display flag. GetModel writes the same state back into the given model and
 * derives ShowOnHero from the cells. Each property setter stores its value and raises a change
 * notification under a string name that must match the property name for bindings to update.
 */
namespace ZenreVex.PopupHudEditor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;
    using global::Common;
    using Common;
    using Common.UndoRedo.Zenmenia;
    using ZenreVex.Model;

    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer,
        IMassCloneable, IKeyboardScope
    {
        /// <summary>
        /// Readonly, so it can only be assigned during construction, and the same manager instance
        /// is kept for the view model's lifetime.
        /// </summary>
        public readonly UndoRedoManager UndoRedoManager;

        private List<StatsTableCellViewModel> m_highlightedCells;
        public List<StatsTableCellViewModel> HighlightedCells;
        private bool m_rowCountSynced;

        private ObservableCollection<StatsTableCellViewModel> m_cells;
        public ObservableCollection<StatsTableCellViewModel> Cells
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_cells; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Replacing the whole collection raises a notification for Cells; additions and
                // removals inside the collection are reported by the ObservableCollection itself.
                m_cells = value;
                base.RaisePropertyChanged("Cells");
            }
        }
        private int m_rowsCount;
        public int RowsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_rowsCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_rowsCount = value;
                base.RaisePropertyChanged("RowsCount");
            }
        }
        private int m_columnsCount;
        public int ColumnsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_columnsCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_columnsCount = value;
                base.RaisePropertyChanged("ColumnsCount");
            }
        }

        private ObservableCollection<StatsTableCellViewModel> m_selectedCells;
        public ObservableCollection<StatsTableCellViewModel> SelectedCells
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_selectedCells; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_selectedCells = value;
                base.RaisePropertyChanged("SelectedCells");
            }
        }
        private StatsTableCellViewModel m_focusedCell;
        public StatsTableCellViewModel FocusedCell
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_focusedCell; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Record whether the value differs and keep the previous cell before overwriting
                // the field, so the lost-focus event can still be given the old cell.
                bool changed = m_focusedCell != value;
                StatsTableCellViewModel previous = m_focusedCell;
                m_focusedCell = value;

                if(changed)
                    {
                    // Clearing focus raises LostFocusedCell with the previous cell, while moving
                    // focus to any cell raises only GotFocusedCell with the new one. Moving from
                    // one cell straight to another therefore raises no lost event for the cell
                    // left behind.
                    if(value == null)
                        {
                        this.LostFocusedCell(previous);
                        }
                    else
                        {
                        this.GotFocusedCell(value);
                        }
                    }

                // Raised after the focus events and also when the assigned value is unchanged, so
                // bindings refresh on every assignment.
                base.RaisePropertyChanged("FocusedCell");
            }
        }
        public ICommand DeleteRowCommand { get; set; }
        public ICommand DeleteColumnCommand { get; set; }
        public ICommand DeleteRowsCommand { get; set; }
        public ICommand DeleteColumnsCommand { get; set; }
        public ICommand AddColumnLeftCommand { get; set; }
        public ICommand AddColumnRightCommand { get; set; }
        public ICommand AddRowAboveCommand { get; set; }
        public ICommand AddRowBelowCommand { get; set; }
        public ICommand CopyCommand { get; set; }
        public ICommand CutCommand { get; set; }
        public ICommand PasteCommand { get; set; }
        public ICommand MergeCellsCommand { get; set; }
        public ICommand UnmergeCellsCommand { get; set; }
        public RelayCommand<Alignment> SetAlignmentCommand { get; set; }
        public ICommand CopyStyleCommand { get; set; }
        public ICommand PasteStyleCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> CreateFilterCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> CreateBadgeCommand { get; set; }
        private AlignmentDialogViewModel m_alignmentDialog;
        public AlignmentDialogViewModel AlignmentDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_alignmentDialog; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_alignmentDialog = value;
                base.RaisePropertyChanged("AlignmentDialog");
            }
        }
        private bool m_isSelectionEmpty;
        public bool IsSelectionEmpty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_isSelectionEmpty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_isSelectionEmpty = value;
                base.RaisePropertyChanged("IsSelectionEmpty");
            }
        }
        private bool m_displayAsTable;
        public bool DisplayAsTableInHud
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_displayAsTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_displayAsTable = value;
                base.RaisePropertyChanged("DisplayAsTableInHud");
            }
        }
        private double m_actualWidth;
        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_actualWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_actualWidth = value;
                base.RaisePropertyChanged("ActualWidth");
            }
        }
        private double m_actualHeight;
        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_actualHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_actualHeight = value;
                base.RaisePropertyChanged("ActualHeight");
            }
        }

        public event Action<StatsTableCellViewModel> PreviewCellDeleted;

        /// <summary>
        /// The FocusedCell setter raises this with the new cell when focus changes to a non-null
        /// cell, and raises LostFocusedCell with the old cell when focus changes to null.
        /// </summary>
        public event Action<StatsTableCellViewModel> GotFocusedCell;

        public event Action<StatsTableCellViewModel> LostFocusedCell;

        public event Action<StatsTableCellViewModel> CellAdded;

        public event Action<StatsTableCellViewModel> CellRemoved;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(StatsTable model)
        {
            // Cells are added one at a time in the model's list order, and the row and column
            // counts are assigned only after every cell has been added.
            model.Cells.ForEach(AddCellFromModel);
            this.RowsCount = model.RowCount;
            this.ColumnsCount = model.ColumnCount;
            this.DisplayAsTableInHud = model.DisplayAsTableInHud;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StatsTable GetModel(StatsTable model)
        {
            // Builds a fresh list from each cell's own GetModel, in the order of Cells, and
            // replaces the model's list instead of editing the existing one.
            model.Cells = this.Cells.Select(cell => cell.GetModel()).ToList();
            model.RowCount = this.RowsCount;
            model.ColumnCount = this.ColumnsCount;
            model.DisplayAsTableInHud = this.DisplayAsTableInHud;
            // ShowOnHero is derived here rather than kept in the view model. It becomes true if
            // any cell has IsSourceHero, IsSourceOpponent or IsSourceOppHero set. For example, two
            // cells where only the second has IsSourceOpponent give true, and an empty table gives
            // false because Any on an empty list is false.
            model.ShowOnHero = model.Cells.Any(cell => cell.IsSourceHero || cell.IsSourceOpponent || cell.IsSourceOppHero);
            // Returns the same instance that was passed in, now filled, so callers can either use
            // the return value or keep their own reference.
            return model;
        }
    }
}
