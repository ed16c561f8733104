/*
 * Keeps a list of view models over MultiEntity models in step with entity creation, saving and
 * deletion. Two flags mark the list's own add and save, so that OnCreated and OnSaved skip the
 * echo of those operations. Deleting and restoring each push the other onto the undo stack, so
 * every undo or redo step queues its opposite.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using System;
using System.Linq;

namespace ZenreVex.Common
{
    public partial class MultiEntityListViewModel<T, TViewModel> : ListViewModel<T, TViewModel>
        where T : MultiEntity, new()
        where TViewModel : ViewModelBase<T>
    {
        private readonly UndoRedoManager undoRedoManager;
        private bool isAdding;
        private bool isSaving;

        private void OnCreated(T entity)
        {
            // Skips entities added by OnAddNewItemExecute and any entity whose Id is already
            // listed, so no duplicate row appears.
            if (!isAdding && !Items.Contains(x => x.Model.Id == entity.Id))
                Items.Add(CreateViewModelInstance(entity));
        }

        public override void OnAddNewItemExecute()
        {
            isAdding = true;
            AddItem(CreateViewModelInstance(Workflow.Get<Factory<T>>().CreateObject("new name")));
            isAdding = false;
        }

        public override void RemoveItem(TViewModel itemToRemove)
        {
            // Runs the base removal and the bin deletion inside one UndoTransaction scope.
            using (new UndoTransaction(this.undoRedoManager, ""))
            {
                base.RemoveItem(itemToRemove);
                this.OnDeleted(itemToRemove.GetModel());
            }
        }

        public void Save(TViewModel item)
        {
            isSaving = true;
            item.GetModel().SaveEntity();
            isSaving = false;
        }

        public void OnDeleted(T item)
        {
            // Registers the restore as the undo of this delete. OnDeletedUndo in turn registers
            // the delete again.
            UndoRedoManager.Push(x =>
            {
                this.OnDeletedUndo(item);
            }, this, "");

            Workflow.Get<Repository<T>>().DeleteToBin(item);
        }

        public void OnDeletedUndo(T item)
        {
            UndoRedoManager.Push(x =>
            {
                this.OnDeleted(item);
            }, this, "");

            Workflow.Get<Repository<T>>().RestoreFromBin(item);
        }

        private void OnSaved(T item)
        {
            if (!isSaving)
            {
                // Refreshes the matching row only for saves made outside Save. When no row
                // matches, nothing changes.
                Items.FirstOrDefault(y => y.Model.Id == item.Id)?.SetModel(item);
            }
        }
    }
}
