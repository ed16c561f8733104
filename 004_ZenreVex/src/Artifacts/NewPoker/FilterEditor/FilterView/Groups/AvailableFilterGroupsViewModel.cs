using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ObteTia.Input;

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
