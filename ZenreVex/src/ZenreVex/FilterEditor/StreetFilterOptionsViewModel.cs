/*
 * Keeps the editable list of action rows for one street of a filter and converts it to and from
 * the StreetFilterOptions model. SetModel wraps the model's non-default rows and appends a
 * trailing empty row, and GetModel writes back only the non-default rows. InsertActionRow and
 * RemoveActionRow each push the other as their undo operation inside an UndoTransaction on the
 * shared undoRedoManager. OnChildRowItemsChanged prunes empty rows after a row's actions change
 * and adds a fresh empty row once the last one is filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;
using Action = System.Action;

namespace ZenreVex.FilterEditor
{
    public partial class StreetFilterOptionsViewModel : ViewModelBase<StreetFilterOptions>
    {
        private readonly UndoRedoManager undoRedoManager;
        private ObservableCollection<ActionRowViewModel> actionRows;

        public Streets Street { get; set; }
        public bool IsPreflopStreet { get; set; }
        public StreetDetailsViewModel StreetDetails { get; set; }

        public ObservableCollection<ActionRowViewModel> ActionRows
        {
            get { return actionRows; }
            set
            {
                actionRows = value;
                RaisePropertyChanged("ActionRows");
            }
        }

        public RelayCommand<ActionRowViewModel> RemoveActionRowCommand { get; set; }

        public override void SetModel(StreetFilterOptions model)
        {
            StreetDetails = new StreetDetailsViewModel(model.StreetDetails ?? new StreetDetails(), Street);
            // ActionRows must already hold a collection here, because each wrapped row is appended
            // to it; pushUndo is false so loading a model records no user steps.
            model.ActionRows.Where(a => !a.IsDefault()).ForEach(a => AddActionRow(new ActionRowViewModel(a, undoRedoManager, this), false));
            AddEmptyActionRow(false);
            UpdateIsFirstInList();
        }

        public override StreetFilterOptions GetModel(StreetFilterOptions model)
        {
            model.Street = Street;
            // Untouched street details are stored as null rather than as an empty object.
            model.StreetDetails = StreetDetails.IsDefault ? null : StreetDetails.GetModel();
            model.ActionRows = ActionRows.Where(x => !x.IsDefault).Select(x => x.GetModel()).ToList();
            return model;
        }

        public void AddEmptyActionRow(bool pushUndo = true)
        {
            AddActionRow(new ActionRowViewModel(new ActionRow(), undoRedoManager, this), pushUndo);
        }

        public void AddActionRow(ActionRowViewModel action, bool pushUndo = true)
        {
            // Appending at Count places the row after the current last row.
            InsertActionRow(ActionRows.Count, action, pushUndo);
        }

        public void InsertActionRow(int index, ActionRowViewModel action, bool pushUndo = true)
        {
            using (new UndoTransaction(undoRedoManager, "InsertActionRow"))
            {
                // The undo step is the inverse removal; callers pass pushUndo false for rows the
                // editor adds itself, such as the trailing empty row.
                UndoRedoOperation<StreetFilterOptionsViewModel> op = new UndoRedoOperation<StreetFilterOptionsViewModel>(x => x.RemoveActionRow(action));
                if (pushUndo)
                {
                    undoRedoManager.Push(op, this);
                }

                ActionRows.Insert(index, action);
            }
        }

        public void RemoveActionRow(ActionRowViewModel action)
        {
            using (new UndoTransaction(undoRedoManager, "RemoveActoinRow"))
            {
                int index = ActionRows.IndexOf(action);
                // A row not in the list pushes nothing and publishes no event.
                if (index == -1)
                {
                    return;
                }

                // The index is captured before removal so undo reinserts at the same spot;
                // removing B from A, B, C records an insert at 1.
                UndoRedoOperation<StreetFilterOptionsViewModel> op = new UndoRedoOperation<StreetFilterOptionsViewModel>(x => x.InsertActionRow(index, action));
                undoRedoManager.Push(op, this);

                action.IsSelected = false;
                ActionRows.Remove(action);

                // Selection moves to the row that took the removed row's place, else to the new
                // last row; an emptied list selects nothing.
                if (ActionRows.Count > index)
                {
                    ActionRows[index].IsSelected = true;
                }
                else if (ActionRows.Count > 0)
                {
                    ActionRows.Last().IsSelected = true;
                }

                action.Actions.ForEach(x => x.IsSelected = false);
                EventAggregator.GetEvent<ActionRowRemoved>().Publish(action);
            }
        }

        public void OnChildRowItemsChanged(ActionRowViewModel actionRow)
        {
            // The last row is read before pruning so the trailing empty row survives.
            ActionRowViewModel lastActionRow = ActionRows.Last();

            // This pruning bypasses RemoveActionRow, so it pushes no undo operation and publishes
            // no ActionRowRemoved event.
            ActionRows.RemoveAll(x => x.IsActionsEmpty && lastActionRow != x && x != actionRow);

            // The changed row, once emptied, goes through RemoveActionRow so its removal is
            // undoable and announced.
            if (actionRow != null && actionRow.IsActionsEmpty)
            {
                RemoveActionRow(actionRow);
            }

            // When the old last row gained actions, a new empty row is appended without undo.
            if(!lastActionRow.IsActionsEmpty)
            {
                AddActionRow(new ActionRowViewModel(new ActionRow(), undoRedoManager, this), false);
            }
        }

        public void UpdateIsFirstInList()
        {
            // All flags are cleared first so only the current first row ends up marked; an empty
            // list marks none.
            ActionRows.ForEach(x => x.IsFirstInList = false);
            ActionRowViewModel firstActionRow = ActionRows.FirstOrDefault();
            if (firstActionRow != null)
            {
                firstActionRow.IsFirstInList = true;
            }
        }

        private void OnRowsCollectionChanged(object _, NotifyCollectionChangedEventArgs __)
        {
            UpdateIsFirstInList();
        }

        /// <summary>
        /// Wraps a bare model row and appends it without recording undo.
        /// </summary>
        private void AddActionRow(ActionRow action)
        {
            AddActionRow(new ActionRowViewModel(action, undoRedoManager, this), false);
        }
    }
}
