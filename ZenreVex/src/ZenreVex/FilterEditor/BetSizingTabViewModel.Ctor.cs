using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class BetSizingTabViewModel
    {
        /// <summary>The bet sizing tab of the filter editor; its edits are undone through the manager.</summary>
        public BetSizingTabViewModel(Filter model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            // With a null model, BetSizingOptions stays unset until SetModel is called.
            if (model != null)
                SetModel(model);
        }
    }
}
