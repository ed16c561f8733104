/*
 * Holds the state of a dialog that lists entities of type T, tracks which one is selected and
 * whether it is being renamed, and exposes commands to create, clone, delete, switch and rename
 * them. Create, clone and delete go through _hud, a FactoryWithDialogs<T>. AvailableItems and
 * SelectedItem change only when that call returns an item or confirms the deletion. Assigning a
 * different SelectedItem notifies SelectedItemChanged subscribers before PropertyChanged is
 * raised. Creating or cloning ends with the new item selected and in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenreVex.Common;
using ZenreVex.Common;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class MultiEntitySelectionDialogViewModel<T> : ObservableObject
        where T : MultiEntity, new()
    {
        #region Members

        private FactoryWithDialogs<T> _hud;
        /// <summary>
        /// Delegate behind SelectedItemChanged; the custom add and remove accessors combine
        /// handlers into it and take them out of it.
        /// </summary>
        private Action<T> _selectedItemChangedObservers;

        private T _selectedItem;

        private ObservableCollection<T> _availableItems;

        private bool _isSelectedItemInEditMode;

        #endregion


        #region Events

        public event Action<T> SelectedItemChanged
        {
            add
            {
                _selectedItemChangedObservers += value;
            }
            remove
            {
                _selectedItemChangedObservers -= value;
            }
        }

        #endregion


        #region Properties

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Worked out before the assignment, so observers run only on a real change.
                // PropertyChanged below is raised on every set, even when the same item is
                // assigned again.
                var changed = value != _selectedItem;

                _selectedItem = value;

                if (changed)
                {
                    _selectedItemChangedObservers(value);
                }

                RaisePropertyChanged("SelectedItem");
            }
        }

        public ObservableCollection<T> AvailableItems
        {
            get { return _availableItems; }
            set
            {
                _availableItems = value;
                RaisePropertyChanged("AvailableItems");
            }
        }

        public bool IsSelectedItemInEditMode
        {
            get { return _isSelectedItemInEditMode; }
            set
            {
                _isSelectedItemInEditMode = value;
                RaisePropertyChanged("IsSelectedItemInEditMode");
            }
        }

        #endregion

        #region ctor

        private void InitCommands()
        {
            CloneCommand = new RelayCommand(OnCloneExecute, OnCloneCanExecute);
            CreateCommand = new RelayCommand(OnCreateExecute);
            // Delete is enabled only when the command parameter is a non-null item.
            DeleteCommand = new RelayCommand<T>(OnDeleteExecute, x => x != null);
            SwitchSelectedItemCommand = new RelayCommand<T>(OnSwitchSelectedItemExecute);
            RenameCommand = new RelayCommand(OnRenameExecute, OnRenameCanExecute);
        }

        #endregion

        public RelayCommand CloneCommand { get; set; }

        public System.Windows.Input.ICommand CreateCommand { get; set; }

        public RelayCommand<T> DeleteCommand { get; set; }

        public RelayCommand<T> SwitchSelectedItemCommand { get; set; }
        public System.Windows.Input.ICommand RenameCommand { get; set; }

        #region Methods

        private void OnCreateExecute()
        {
            // A null result from the factory leaves the list, the selection and edit mode
            // untouched.
            T custom = _hud.CreateObject("new name");
            if (custom == null)
                return;

            AvailableItems.Add(custom);
            SelectedItem = custom;
            IsSelectedItemInEditMode = true;
        }

        private void OnCloneExecute()
        {
            // The clone's name comes from the current selection. OnCloneCanExecute keeps this
            // command disabled while SelectedItem is null.
            T needToRename = _hud.CloneObject(SelectedItem.CreateCloneName(), SelectedItem);
            if (needToRename == null)
                return;

            AvailableItems.Add(needToRename);

            SelectedItem = needToRename;
            IsSelectedItemInEditMode = true;
        }

        private void OnDeleteExecute(T obj)
        {
            // The item is removed only when DeleteWithDialog returns true. If it was selected, the
            // selection becomes default(T), which passes null to SelectedItemChanged observers.
            if (_hud.DeleteWithDialog(obj))
            {
                AvailableItems.Remove(obj);
                if (SelectedItem == obj)
                {
                    SelectedItem = default(T);
                }
            }
        }

        private void OnAvailableItemAdded(T x)
        {
            AvailableItems.Add(x);
        }

        /// <summary>
        /// Same condition as OnRenameCanExecute: both commands need a current selection.
        /// </summary>
        private bool OnCloneCanExecute()
        {
            return SelectedItem != null;
        }

        private void OnSwitchSelectedItemExecute(T x)
        {
            SelectedItem = x;
        }

        private void OnRenameExecute()
        {
            // Rename only switches the selection into edit mode; the name itself is not changed
            // here.
            IsSelectedItemInEditMode = true;
        }

        private bool OnRenameCanExecute()
        {
            return SelectedItem != null;
        }

        #endregion
    }
}
