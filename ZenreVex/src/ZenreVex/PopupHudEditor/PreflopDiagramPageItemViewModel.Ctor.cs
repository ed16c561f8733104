using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class PreflopDiagramPageItemViewModel
    {
        /// <summary>A stat page item holding a preflop diagram; resizing it steps the diagram through its allowed sizes.</summary>
        public PreflopDiagramPageItemViewModel(StatPageItem model, PreflopDiagramViewModel diagramViewModel, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, diagramViewModel, undoRedoManager, parent)
        {
            // Kept so Shift can step the diagram's size to follow the item's width.
            _diagramViewModel = diagramViewModel;
            _undoRedoManager = undoRedoManager;
        }
    }
}
