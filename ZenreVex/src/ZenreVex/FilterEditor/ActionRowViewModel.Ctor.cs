using System.Collections.ObjectModel;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class ActionRowViewModel
    {
        /// <summary>A row of actions of a street's filter options; adding and removing actions can be undone.</summary>
        public ActionRowViewModel(ActionRow model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            this.undoRedoManager = undoRedoManager;
            Actions = new ObservableCollection<ActionInFilterViewModel>();
            AddNewActionCommand = new RelayCommand<FilterActionTypes>(AddNewAction);
            RemoveActionCommand = new RelayCommand<ActionInFilterViewModel>(RemoveAction);

            // SetModel runs before the CollectionChanged handler is attached, so loading the
            // model's actions does not notify the parent street.
            SetModel(model);
            Actions.CollectionChanged += OnActionChanged;
        }
    }
}
