using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class PostflopDiagramCellContentViewModel
    {
        /// <param name="parentCell">the (merged) cell the diagram fills; resizing the diagram by its thumbs merges or unmerges the cells around it</param>
        public PostflopDiagramCellContentViewModel(PostflopDiagramCellContent model, StatsTableCellViewModel parentCell, UndoRedoManager undoRedoManager, bool setModel = true)
            : base(model, false, parentCell)
        {
            // Set before SetModel runs, so the undo manager is in place before any property is
            // touched.
            UndoRedo = undoRedoManager;
            _parentCell = parentCell;
            // The controller keeps a reference to this content and, during a drag, reads
            // ParentCell and ResizingContainerBounds from it.
            _dragObserver = new ResizableCellContentController { CellContent = this };
            // Passing false leaves every option at its default until the caller calls SetModel
            // itself.
            if (setModel)
                SetModel(model);
        }
    }
}
