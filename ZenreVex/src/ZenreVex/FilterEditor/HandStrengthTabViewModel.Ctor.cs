using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthTabViewModel
    {
        /// <summary>The hand strength tab of the filter editor: the expression of hand strength cards, its edits undone through the manager.</summary>
        public HandStrengthTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            // The manager is set before SetModel because SetModel passes it to the expression
            // panel. With setModel false, ExpressionPanelPanel stays unset.
            UndoRedoManager = undoRedoManager;
            if (setModel && model != null)
                SetModel(model);
        }
    }
}
