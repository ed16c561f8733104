/*
 * View model for one row of filter actions: it loads a row's actions from the ActionRow model and
 * writes them back. It keeps them in an observable collection that adding, inserting and removing
 * change, each inside an undo transaction. Insert and remove each push the other as their inverse
 * on the undo manager, and both publish added or removed events through the event aggregator.
 * Selection of actions follows these edits, and the row's own selection is broadcast as selected
 * or unselected events.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ZenreVex.FilterEditor
{
    public partial class ActionRowViewModel : ViewModelBase<ActionRow>, ISelectable
    {
        #region Private members

        private readonly UndoRedoManager undoRedoManager;
        private bool isLoading;
        private ObservableCollection<ActionInFilterViewModel> actions;
        private bool isSelected;
        private bool isActionsEmpty;
        private bool isFirstInList;
        private RelayCommand<FilterActionTypes> addNewActionCommand;
        private RelayCommand<ActionInFilterViewModel> removeActionCommand;

        #endregion

        #region Public methods

        public override void SetModel(ActionRow model)
        {
            // While isLoading is set, InsertAction skips auto-selecting each action, and passing
            // false for pushUndo keeps loading off the undo stack.
            isLoading = true;
            model.Actions.ForEach(a => AddAction(new ActionInFilterViewModel(a, true, this), false));
            isLoading = false;
        }

        public override ActionRow GetModel(ActionRow model)
        {
            // Replaces the model's action list with freshly built models, in the collection's
            // current order.
            model.Actions = Actions.Select(x => x.GetModel()).ToList();
            return model;
        }

        #endregion

        #region Public properties

        public ObservableCollection<ActionInFilterViewModel> Actions
        {
            get { return actions; }
            set
            {
                actions = value;
                RaisePropertyChanged("Actions");
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // PropertyChanged is raised on every set, but the selected or unselected event is
                // published only when the value actually changes, so setting true twice publishes
                // once.
                bool raise = (isSelected != value);
                isSelected = value;
                RaisePropertyChanged("IsSelected");

                if (raise)
                {
                    if (value)
                    {
                        Workflow.EventAggregator.GetEvent<ActionRowSelected>().Publish(this);
                    }
                    else
                    {
                        Workflow.EventAggregator.GetEvent<ActionRowUnselected>().Publish(this);
                    }
                }
            }
        }

        public bool IsActionsEmpty
        {
            // The getter is computed from Actions.Count and ignores the stored field; the setter
            // serves to raise a change notification so bindings re-read the count.
            get { return Actions.Count == 0; }
            set
            {
                isActionsEmpty = value;
                RaisePropertyChanged("IsActionsEmpty");
            }
        }

        public bool IsDefault
        {
            get { return IsActionsEmpty; }
        }

        public bool IsFirstInList
        {
            get { return isFirstInList; }
            set
            {
                isFirstInList = value;
                RaisePropertyChanged("IsFirstInList");
            }
        }

        public RelayCommand<FilterActionTypes> AddNewActionCommand
        {
            get
            {
                return addNewActionCommand;
            }
            set
            {
                addNewActionCommand = value;
            }
        }
        public RelayCommand<ActionInFilterViewModel> RemoveActionCommand
        {
            get
            {
                return removeActionCommand;
            }
            set
            {
                removeActionCommand = value;
            }
        }

        #endregion

        #region Public helpers

        public void AddAction(ActionInFilterViewModel action, bool pushUndo = true)
        {
            InsertAction(Actions.Count, action, pushUndo);
        }

        public void InsertAction(int index, ActionInFilterViewModel action, bool pushUndo = true)
        {
            // Grouping the undo push and the insert in one transaction makes them a single
            // undoable step.
            using (new UndoTransaction(undoRedoManager, "InsertActoin"))
            {
                if (pushUndo)
                {
                    // The inverse removes this same action instance; RemoveAction in turn pushes
                    // an insert back, so undo and redo alternate.
                    undoRedoManager.Push(new UndoRedoOperation<ActionRowViewModel>(x => x.RemoveAction(action)), this, "");
                }

                Actions.Insert(index, action);

                // Outside loading, a newly inserted action becomes selected unless it already is.
                if (!isLoading && !action.IsSelected)
                {
                    action.IsSelected = true;
                }

                Workflow.EventAggregator.GetEvent<ActionAdded>().Publish(action);
            }
        }

        public void RemoveAction(ActionInFilterViewModel action)
        {
            using (new UndoTransaction(undoRedoManager, "RemoveActoin"))
            {
                // The index is taken before removal so that undo reinserts the action at its old
                // position.
                int index = Actions.IndexOf(action);
                action.IsSelected = false;
                undoRedoManager.Push(new UndoRedoOperation<ActionRowViewModel>(x => x.InsertAction(index, action)), this, "");

                Actions.Remove(action);

                // Selection moves to the item that slid into the freed slot, or to the new last
                // item. With [A,B,C], removing B selects C; removing C selects B; removing the
                // only action leaves nothing selected.
                if (Actions.Count > index)
                {
                    Actions[index].IsSelected = true;
                }
                else
                {
                    if (Actions.Count > 0)
                    {
                        Actions.Last().IsSelected = true;
                    }
                }

                Workflow.EventAggregator.GetEvent<ActionRemoved>().Publish(action);
            }
        }

        #endregion

        #region Private helpers

        private void AddNewAction(FilterActionTypes action)
        {
            // Builds a new ActionInFilter from the chosen action type through
            // FilterActionTypesHelper, then adds it with undo and auto-selection.
            AddAction(new ActionInFilterViewModel(new ActionInFilter(FilterActionTypesHelper.GetActionType(action), FilterActionTypesHelper.IsPlayersAction(action), null), true, this));
        }

        /// <summary>
        /// Matches the collection-changed handler signature; it tells the parent
        /// StreetFilterOptionsViewModel the row's items changed, then refreshes IsActionsEmpty so
        /// bindings and the style selector see the new count.
        /// </summary>
        private void OnActionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.FindParent<StreetFilterOptionsViewModel>().OnChildRowItemsChanged(this);
            IsActionsEmpty = (Actions.Count == 0);
        }

        #endregion
    }
}
