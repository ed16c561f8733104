namespace ZenreVex.PopupHudEditor
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Common.UndoRedo.Zenmenia;
    using ZenreVex.Model;

    public partial class StatsTableViewModel
    {
        /// <summary>The cells under the postflop diagram being dragged over the table (highlighted as its drop zone).</summary>
        private List<StatsTableCellViewModel> m_cellsUnderDropZone = new List<StatsTableCellViewModel>();

        /// <summary>Set while the alignment dialog's change is being given to the selected cells.</summary>
        private bool m_isApplyingAlignment;

        /// <summary>A stats table in the editor: its cells (each with its view model), rows, columns and commands.</summary>
        public StatsTableViewModel(StatsTable model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            // The collections and the SelectedCells handler are set up before SetModel is given
            // the model.
            Cells = new ObservableCollection<StatsTableCellViewModel>();
            SelectedCells = new ObservableCollection<StatsTableCellViewModel>();
            SelectedCells.CollectionChanged += SelectedCells_CollectionChanged;
            HighlightedCells = new List<StatsTableCellViewModel>();
            InitCommands();
            SetModel(model);
        }

        private void AddCellFromModel(StatsTableCell cell)
        {
            // Cells loaded from the model push no undo step, so loading cannot be undone.
            AddCell(new StatsTableCellViewModel(this, cell, UndoRedoManager), false);
        }
    }
}
