using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        /// <summary>A cell of the table: its place, spans, background, border, padding and content come from the model.</summary>
        /// <param name="isFocused">whether the cell starts as the table's focused cell</param>
        public StatsTableCellViewModel(StatsTableViewModel parentTable, StatsTableCell model, UndoRedoManager undoRedoManager, bool isFocused = false)
            : base(model, false, parentTable)
        {
            // The manager and table are set before SetModel fills the cell from the model; focus
            // is set only after the cell is filled.
            UndoRedoManager = undoRedoManager;
            _parentTable = parentTable;
            SetModel(model);
            if (isFocused)
                IsFocused = true;
        }
    }
}
