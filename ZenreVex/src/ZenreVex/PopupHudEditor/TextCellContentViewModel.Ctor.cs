using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class TextCellContentViewModel
    {
        /// <param name="useUndo">whether edits of the text are pushed to the editor's undo (its font options use the manager too)</param>
        public TextCellContentViewModel(TextCellContent model, UndoRedoManager undoRedoManager, object parent, bool useUndo = true)
            : base(model, false, parent)
        {
            // With useUndo false the manager is dropped, so neither text edits nor font options
            // record undo.
            this.undoRedoManager = useUndo ? undoRedoManager : null;
            SetModel(model);
        }
    }
}
