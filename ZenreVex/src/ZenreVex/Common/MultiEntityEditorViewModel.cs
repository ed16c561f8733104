/*
 * View model for a multi-entity editor: it holds a tree of entities of type T, a pool of
 * per-entity view models with a current selection, and a navigation menu. Save, clone and OK act
 * on the pool's selected item. Clone asks the Factory<T> obtained from Workflow for a copy, then
 * selects that copy in both the pool and the tree. In dialog mode, OK puts the selected model into
 * DialogResult and raises DialogSuccess. Each command property builds a new RelayCommand every
 * time it is read.
 */
using Common;
using ZenreVex.Properties;
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Базовая модель представления редактора сущностей.
    /// </summary>
    public partial class MultiEntityEditorViewModel<T, TViewModel> : ObservableObject, IDialogViewModel<T>
        where T : MultiEntity
        where TViewModel : ViewModelBase<T>
    {
        readonly Func<T, TViewModel> viewModelContructor;

        /// <summary>
        /// Reads a static property of Properties.Common named after T plus "sEditor"; for a T named
        /// Report it reads ReportsEditor. If no such property exists, GetProperty returns null and
        /// reading the title throws.
        /// </summary>
        public string EditorsTitle => (string)typeof(Properties.Common).GetProperty($"{typeof(T).Name}sEditor").GetValue(null);

        private bool _IsInDialogMode;
        /// <summary>
        /// Notification is raised on every set, even when the value is unchanged; OnOkCanExecute
        /// reads this flag, so OK is enabled only in dialog mode.
        /// </summary>
        public bool IsInDialogMode
        {
            get => _IsInDialogMode;
            set
            {
                _IsInDialogMode = value;
                RaisePropertyChanged(nameof(IsInDialogMode));
            }
        }

        private MultiEntityRootFolder<T> _EntitiesTree;
        public MultiEntityRootFolder<T> EntitiesTree
        {
            get => _EntitiesTree;
            set
            {
                _EntitiesTree = value;
                RaisePropertyChanged(nameof(EntitiesTree));
            }
        }

        private ViewModelsPool<T, TViewModel> _ReportsPool;
        public ViewModelsPool<T, TViewModel> EntitiesPool
        {
            get => _ReportsPool;
            set
            {
                _ReportsPool = value;
                RaisePropertyChanged(nameof(EntitiesPool));
            }
        }

        private NavigationMenuViewModel _NavigationMenu;
        public NavigationMenuViewModel NavigationMenu
        {
            get => _NavigationMenu;
            set
            {
                _NavigationMenu = value;
                RaisePropertyChanged(nameof(NavigationMenu));
            }
        }

        /// <summary>
        /// Save is enabled only while the pool has a selected item, which SaveFilter relies on.
        /// </summary>
        public ICommand SaveCommand => new RelayCommand(SaveFilter, SaveCanExecute);

        public virtual bool SaveCanExecute()
        {
            return EntitiesPool.SelectedItem != null;
        }

        public virtual bool OnOkCanExecute()
        {
            if (IsInDialogMode == false)
                return false;
            
            return true;
        }


        public void OkExecute()
        {
            // With no selection, the null-conditional leaves DialogResult null, and DialogSuccess
            // is still raised.
            this.DialogResult = ((ViewModelBase<T>)EntitiesPool.SelectedItem)?.GetModel();

            DialogSuccess?.Invoke();
        }

        public ICommand CloneCommand => new RelayCommand(CloneFilter, CloneCanExecute);

        public ICommand OkCommand => new RelayCommand(OkExecute, OnOkCanExecute);

        private void CloneFilter()
        {
            T filterToClon = ((ViewModelBase<T>)EntitiesPool.SelectedItem)?.GetModel();

            T newReport = null;
            // With no selected item, nothing is cloned and the selection stays as it is.
            if (filterToClon != null)
            {
                var f = Workflow.Get<Factory<T>>();
                newReport = f.CloneObject(filterToClon);
                EntitiesPool.SelectModel(newReport);

                // The tree item for the clone is used without a check, so the tree must already
                // hold an item for newReport; setting both IsSelected and SelectedItem keeps the
                // tree in step with the pool.
                MultiEntityTreeItem<T> treeItem = EntitiesTree.GetTreeItem(newReport);
                treeItem.IsSelected = true;
                this.EntitiesTree.SelectedItem = treeItem;
            }
        }

        private bool CloneCanExecute()
        {
            return EntitiesPool.SelectedItem != null;
        }

        #region IDialogViewModel

        public event Action DialogSuccess;
        public event Action DialogCanceled;

        public T DialogResult { get; set; }

        #endregion // IDialogViewModel

        private void OnSelectedReportChanged(T x)
        {
            if (x == null)
                return;

            // Returns early for null and for the model that is already selected, so SelectModel
            // runs only on a real change.
            var selectedModel = ((ViewModelBase<T>)EntitiesPool.SelectedItem)?.Model;

            if (selectedModel == x)
                return;

            EntitiesPool.SelectModel(x);
        }

        private void SaveFilter()
        {
            MultyEntityExtensions.SaveEntity(EntitiesPool.SelectedItem.GetModel());
        }
    }
}
