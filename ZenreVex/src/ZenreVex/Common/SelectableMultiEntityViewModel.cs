/*
 * Holds one MultiEntity model wrapped in a MultiEntityViewModel exposed as Entity. The user can
 * replace it through a search dialog bound to ChangeCommand, and SelectionEntityChanged
 * subscribers then receive the newly chosen model.
 */
using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class SelectableMultiEntityViewModel<T> : ViewModelBase<T> where T : MultiEntity, new()
    {
        public event Action<T> SelectionEntityChanged;

        public SelectableMultiEntityViewModel(T model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // A no-op handler keeps the event from being null, so ChangeAction can invoke it
            // without a check.
            SelectionEntityChanged = (a) => { };
            ChangeCommand = new RelayCommand(ChangeAction);
        }

        public override void SetModel(T model)
        {
            // A null model leaves Entity unchanged.
            if (model != null)
            {
                Entity = new MultiEntityViewModel<T>(model);
            }
        }

        public override T GetModel(T model)
        {
            return Entity?.GetModel();
        }

        private MultiEntityViewModel<T> entity;
        public MultiEntityViewModel<T> Entity
        {
            get { return entity; }
            set
            {
                entity = value;
                RaisePropertyChanged(() => Entity);
            }
        }

        public ICommand ChangeCommand { get; set; }
        private void ChangeAction()
        {
            var entity = SearchMultiEntityDialogService.ShowSearchDialog<T>();

            // A null dialog result keeps the current Entity and raises no event.
            if (entity != null)
            {
                Entity = new MultiEntityViewModel<T>(entity);
                // The event fires after Entity is replaced, so handlers already see the new view
                // model.
                SelectionEntityChanged(entity);
            }
        }

        public int GetId()
        {
            var model = GetModel();
            if (model == null)
            {
                // Without a model the reported id is 0.
                return 0;
            }
            return model.Id;
        }
    }
}
