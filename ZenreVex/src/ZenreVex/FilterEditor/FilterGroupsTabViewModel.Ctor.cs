using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class FilterGroupsTabViewModel
    {
        /// <summary>The groups tab of the filter editor (the groups there are; the filter's postflop and board groups); its
        /// edits are undone through the manager.</summary>
        public FilterGroupsTabViewModel(Filter model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            // Must be set before SetModel runs, because SetModel passes it to both group lists.
            // With the order reversed they would get null.
            UndoRedoManager = undoRedoManager;
            // The available groups use the same manager, so their edits go onto the same undo
            // history as this tab's.
            AvailableGroups = new AvailableFilterGroupsViewModel(undoRedoManager);
            // With no model, PostflopGroups and BoardGroups stay null until SetModel is called.
            if (model != null)
                SetModel(model);
        }
    }
}
