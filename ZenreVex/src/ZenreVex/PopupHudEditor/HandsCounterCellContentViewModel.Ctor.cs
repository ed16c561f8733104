/*
 * Builds a hands counter cell's content view model with its parent and undo manager.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandsCounterCellContentViewModel
    {
        public HandsCounterCellContentViewModel(HandsCounterCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            // SetModel runs last, once UndoRedoManager is already assigned.
            SetModel(model);
        }
    }
}
