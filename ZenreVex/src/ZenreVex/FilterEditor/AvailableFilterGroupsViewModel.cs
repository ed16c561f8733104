/*
 * Lists FilterGroup entities, each wrapped in a FilterGroupViewModel; all behavior is inherited,
 * and the constructor forwards only the undo/redo manager.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class AvailableFilterGroupsViewModel : MultiEntityListViewModel<FilterGroup, FilterGroupViewModel>
    {
        public AvailableFilterGroupsViewModel(UndoRedoManager undoRedoManager)
            : base(undoRedoManager, null)
        {

        }
    }
}
