using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class MultiEntitySelectionDialogViewModel<T>
    {
        /// <summary>The profiles of type T to choose from (the repository's), made, cloned and deleted through the type's
        /// factory with dialogs; no one is told of a choice until an observer comes.</summary>
        public MultiEntitySelectionDialogViewModel()
        {
            _hud = Workflow.Get<FactoryWithDialogs<T>>();
            // An empty handler, so SelectedItem can call the observers with no null check;
            // subscribers are chained onto it through SelectedItemChanged.
            _selectedItemChangedObservers = x => { };
            AvailableItems = Workflow.Get<Repository<T>>().ListObjects.ToObservableCollection();
            InitCommands();
        }
    }
}
