using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a list of models as a list of their view models: adding, inserting and removing items
    /// (each undoable through the UndoRedoManager when there is one), the selected item, and GetModel for the list back.
    /// </summary>
    public class ListViewModel<T, TViewModel> : ViewModelBase<List<T>> where TViewModel : ViewModelBase<T>
    {
        private readonly Func<T, TViewModel> createViewModel;
        private ObservableCollection<TViewModel> items = new ObservableCollection<TViewModel>();
        private TViewModel selectedItem;

        public ListViewModel(List<T> model = null, UndoRedoManager undoRedoManager = null, Func<T, TViewModel> createViewModel = null)
            : base(model ?? new List<T>(), false)
        {
            UndoRedoManager = undoRedoManager;
            this.createViewModel = createViewModel;
            SetModel(Model);
        }

        public UndoRedoManager UndoRedoManager { get; set; }

        public ObservableCollection<TViewModel> Items
        {
            get => items;
            set
            {
                items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public TViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand AddNewItemCommand => new RelayCommand(OnAddNewItemExecute, AddNewItemCanExecute);

        public ICommand RemoveItemCommand => new RelayCommand<TViewModel>(RemoveItem, x => x != null && Items.Contains(x));

        public override void SetModel(List<T> model)
        {
            Items = new ObservableCollection<TViewModel>(model.Select(CreateViewModelInstance));
        }

        /// <summary>The list given, filled with the items' models in their order.</summary>
        public override List<T> GetModel(List<T> model)
        {
            var models = Items.Select(x => x.GetModel()).ToList();
            model = model ?? new List<T>();
            model.Clear();
            model.AddRange(models);
            return model;
        }

        /// <summary>The item's view model: the one the constructor was given makes it, else TViewModel's constructor taking the model.</summary>
        public virtual TViewModel CreateViewModelInstance(T model)
        {
            if (createViewModel != null)
                return createViewModel(model);

            var constructor = typeof(TViewModel).GetConstructors().FirstOrDefault(c =>
            {
                var parameters = c.GetParameters();
                return parameters.Length > 0 && parameters[0].ParameterType.IsAssignableFrom(typeof(T)) && parameters.Skip(1).All(p => p.IsOptional);
            });
            if (constructor == null)
                throw new InvalidOperationException($"{typeof(TViewModel)} has no constructor from {typeof(T)}");

            var arguments = constructor.GetParameters().Select((p, i) => i == 0 ? model : p.Name == "parent" ? this : p.DefaultValue).ToArray();
            return (TViewModel)constructor.Invoke(arguments);
        }

        public virtual T CreateNewItemModel()
        {
            return Activator.CreateInstance<T>();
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

        public void InsertItem(TViewModel item, int index)
        {
            Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), item);
            SelectedItem = item;
            UndoRedoManager?.Push(RemoveItem, item, "InsertItem");
        }

        public virtual void RemoveItem(TViewModel itemToRemove)
        {
            int index = Items.IndexOf(itemToRemove);
            if (index < 0)
                return;

            Items.RemoveAt(index);
            if (Equals(SelectedItem, itemToRemove))
                SelectedItem = Items.Count > 0 ? Items[Math.Min(index, Items.Count - 1)] : null;
            UndoRedoManager?.Push(x => InsertItem(x, index), itemToRemove, "RemoveItem");
        }
    }
}
