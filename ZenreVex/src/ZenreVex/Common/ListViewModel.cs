/*
 * Keeps an observable list of view models built over a list of models, and edits it through
 * commands: add a new default model, remove an item, or paste copies of models from the buffer.
 * Each insert and removal first pushes its inverse onto the undo history, and a paste groups its
 * inserts in one transaction. GetModel reads the models back in list order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.ObjectCopier;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// Editable list of models shown through their view models: add, insert, remove and paste, each undoable
    /// </summary>
    public class ListViewModel<TModel, TViewModel> : ObservableObject where TViewModel : ViewModelBase<TModel>
    {
        private readonly Func<TModel, TViewModel> createViewModelConstructor;

        public ListViewModel() : this(new List<TModel>())
        {
        }

        public ListViewModel(List<TModel> model, UndoRedoManager undoRedoManager = null, Func<TModel, TViewModel> createViewModelConstructor = null)
        {
            this.createViewModelConstructor = createViewModelConstructor;
            UndoRedoManager = undoRedoManager ?? new UndoRedoManager();
            // A null model list starts empty. Each model becomes a view model here, inside the
            // constructor, so a subclass's CreateViewModelInstance override runs before that
            // subclass's constructor body.
            Items = new ObservableCollection<TViewModel>((model ?? new List<TModel>()).Select(CreateViewModelInstance));

            AddNewItemCommand = new RelayCommand(OnAddNewItemExecute, AddNewItemCanExecute);
            // Remove is offered only for an item still in the list, and paste only while the
            // buffer holds a List<TModel>.
            RemoveItemCommand = new RelayCommand<TViewModel>(RemoveItem, x => x != null && Items.Contains(x));
            PasteCommand = new RelayCommand<TViewModel>(PasteExecute, x => Buffer.GetData<List<TModel>>() != null);
        }

        public UndoRedoManager UndoRedoManager { get; }

        public ObservableCollection<TViewModel> Items { get; }

        private TViewModel selectedItem;

        /// <summary>The item selected in the list's view (a dialog selects the template it was opened with).</summary>
        public TViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // Raises the change on every set, even when the value is the same.
                selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand AddNewItemCommand { get; }

        public ICommand RemoveItemCommand { get; }

        public ICommand PasteCommand { get; }

        /// <summary>
        /// The models of the items, in the list's order, with the edits of their view models
        /// </summary>
        public List<TModel> GetModel()
        {
            return Items.Select(x => x.GetModel()).ToList();
        }

        /// <summary>
        /// View model of a model: through the constructor given, else through TViewModel's constructor that takes the model
        /// </summary>
        public virtual TViewModel CreateViewModelInstance(TModel model)
        {
            if (createViewModelConstructor != null)
                return createViewModelConstructor(model);

            var constructor = typeof(TViewModel).GetConstructors()
                .FirstOrDefault(c => c.GetParameters().Length > 0 &&
                                     c.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(TModel)) &&
                                     c.GetParameters().Skip(1).All(p => p.HasDefaultValue));
            if (constructor == null)
                throw new InvalidOperationException($"{typeof(TViewModel).Name} has no constructor taking a {typeof(TModel).Name}");

            // A parameter named parent gets this list and any other keeps its default, so for
            // (TModel m, object parent = null, int depth = 0) the arguments are {model, this, 0}.
            var args = constructor.GetParameters()
                .Select((p, i) => i == 0 ? model : p.Name == "parent" ? this : p.DefaultValue)
                .ToArray();
            return (TViewModel)constructor.Invoke(args);
        }

        public virtual TModel CreateNewItemModel()
        {
            return Activator.CreateInstance<TModel>();
        }

        public virtual bool AddNewItemCanExecute()
        {
            return true;
        }

        public virtual void OnAddNewItemExecute()
        {
            AddItem(CreateViewModelInstance(CreateNewItemModel()));
        }

        public void AddItem(TViewModel item)
        {
            InsertItem(item, Items.Count);
        }

        public virtual void InsertItem(TViewModel item, int index)
        {
            // The inverse, removing this item, is pushed before the insert. The index is then
            // clamped into 0..Count, so with 3 items an index of 7 appends at 3 and -1 inserts at
            // 0.
            UndoRedoManager.Push(x => x.RemoveItem(item), this, "ListViewModel.InsertItem");
            Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), item);
        }

        public virtual void RemoveItem(TViewModel itemToRemove)
        {
            var index = Items.IndexOf(itemToRemove);
            // An item not in the list is ignored and leaves no history entry.
            if (index < 0)
                return;

            // Undo puts the item back at the index it had.
            UndoRedoManager.Push(x => x.InsertItem(itemToRemove, index), this, "ListViewModel.RemoveItem");
            Items.RemoveAt(index);
        }

        /// <summary>
        /// Inserts copies of the models in the buffer after the source item (at the end without one)
        /// </summary>
        public virtual void PasteExecute(TViewModel source)
        {
            var models = Buffer.GetData<List<TModel>>();
            if (models == null)
                return;

            var copier = ObjectCopierHelper.GetCopier(typeof(TModel));
            // With source at index 2 the copies go to 3, 4 and so on; a source not in the list
            // gives IndexOf -1, so they start at 0.
            var insertPosition = source != null ? Items.IndexOf(source) + 1 : Items.Count;
            // The inserts form one transaction named Paste; without a copier the buffer's own
            // model objects are inserted.
            using (new UndoTransaction(UndoRedoManager, "Paste"))
            {
                foreach (var model in models)
                    InsertItem(CreateViewModelInstance(copier != null ? copier.Clone(model) : model), insertPosition++);
            }
        }
    }
}
