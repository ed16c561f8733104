/*
 * The root node of a folder tree, holding the selection, the undo/redo commands and the folder
 * operations for the whole tree. Selection lives in SelectedItem, which raises an event when it
 * changes, plus a private list of selected items and the last clicked item, which
 * OnSelectionInitiated updates according to the mouse button and modifier keys. InitCommands must
 * run after UndoRedoManager is set, because the undo and redo commands bind its methods at
 * creation. Delete and create-folder wrap their edits in an UndoTransaction, and cut hands the
 * current visible selection to Buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;

namespace ZenreVex.Common
{
    public partial class RootFolder : FolderTreeItem, IParentWindowClosingObserver, ISelectionScope, IUndoRedoScope
    {
        private UndoRedoManager undoRedoManager;
        
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager
        {
            get { return undoRedoManager; }
            set { undoRedoManager = value; }
        }

        private ITreeObserver observer;

        [CompareIgnore]
        public ITreeObserver Observer
        {
            get { return observer; }
            set { observer = value; }
        }
        
        public event Action<object> SelectedItemChanged;
        private object selectedItem;

        [CompareIgnore]
        public FolderTreeItem SelectedFolder
        {
            get
            {
                // Returns the selected item when it is a folder, otherwise the folder that
                // contains the selected tree item.
                return (SelectedItem as FolderTreeItem) ?? (SelectedItem.Cast<ITreeItem>()?.ParentFolder);
            }
        }


        [CompareIgnore]
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    SelectedItemChanged?.Invoke(value);
                }
                // PropertyChanged is raised on every assignment, even an unchanged one, while
                // SelectedItemChanged fires only when the value actually differs.
                RaisePropertyChanged("SelectedItem");
            }
        }

        private SearchBoxViewModel searchBox;
        public SearchBoxViewModel SearchBox
        {
            get { return searchBox; }
            set
            {
                searchBox = value;
                RaisePropertyChanged("SearchBox");
            }
        }
        
        public override string GetFullPath()
        {
            // The root's path is Directories.Root followed by its own FolderName, so the partial
            // path below is the same string.
            return Directories.Root + FolderName;
        }

        public override string GetPartialPath()
        {
            return GetFullPath();
        }

        private List<ITreeItem> selectedItems;
        private ITreeItem lastSelectedItem;

        #region Commands

        public ICommand CutSelectionCommand { get; set; }
        public RelayCommand<FolderTreeItem> CreateFolderCommand { get; set; }
        public ICommand DeleteSelectionCommand { get; set; }
        public ICommand UndoCommand { get; set; }
        public ICommand RedoCommand { get; set; }
        #endregion

        public void InitCommands()
        {
            // Can-execute checks the same list that cut copies: the search-mode selection while
            // searching, the normal visible selection otherwise.
            CutSelectionCommand = new RelayCommand(CutSelectionExecute, () => FolderTreeItem.CanMoveItems(SearchBox.IsSearching ? GetAllVisibleSelectionInSearchMode().ToList() : GetAllVisibileSelection().ToList()));

            CreateFolderCommand = new RelayCommand<FolderTreeItem>(CreateFolderExecute); 
            
            DeleteSelectionCommand = new RelayCommand(DeleteSelectionExecute);

            // The method groups capture the manager instance present at this moment, so a null
            // manager throws here and a later replacement is not picked up by execute, though the
            // can-execute lambdas read the property each time.
            UndoCommand = new RelayCommand(UndoRedoManager.Undo, () => UndoRedoManager.HasUndoOperations);
            RedoCommand = new RelayCommand(UndoRedoManager.Redo, () => UndoRedoManager.HasRedoOperations);
        }

        public virtual void DeleteSelectionExecute()
        {
            // One transaction around the loop makes a multi-item delete a single undo step; ToList
            // snapshots the selection before removals change the tree.
            using (new UndoTransaction(UndoRedoManager, "DeleteSelectionExecute"))
            {
                // Each item gets OnDeleted before it is removed from its parent folder.
                GetAllVisibileSelection().ToList().ForEach(x => { x.OnDeleted(); x.ParentFolder.RemoveItem(x, true); });
            }
        }
        
        private void CreateFolderExecute(FolderTreeItem parent)
        {
            using (new UndoTransaction(UndoRedoManager, "CreateFolderExecute"))
            {
                // Falls back from the explicit argument to the selected folder, then to the root
                // itself.
                parent = parent ?? SelectedFolder ?? this;

                // The name starts from "new folder" and is made unique against the parent's
                // existing child folder names.
                var folder = new FolderTreeItem(UniqueNameHelper.CreateNewName("new folder", parent.GetChildFolders().Select(x => x.FolderName).ToList()), parent, UndoRedoManager, Observer);
                parent.AddItem(folder, true);

                Observer.OnFolderCreated(folder);
                // After the observer is told, the parent is expanded and the new folder is put
                // into edit mode.
                parent.IsExpanded = true;
                folder.IsInEditMode = true;
            }
        }

        private void CutSelectionExecute()
        {
            Buffer.SetData(SearchBox.IsSearching ? GetAllVisibleSelectionInSearchMode().ToList() : GetAllVisibileSelection().ToList());
        }
        
        #region Selection

        public override object GetDragData()
        {
            return null; // root can't be dragged
        }
        
        public void OnSelectionInitiated(SelectionInitiatedArgs e)
        {
            var treeItem = e.Source.Cast<ITreeItem>();

            // Ctrl toggles one item and leaves lastSelectedItem and the rest of the selection
            // untouched.
            if (e.IsControlPressed)
            {
                // ctrl + left click
                if (treeItem.IsSelected)
                {
                    Unselect(treeItem);
                    return;
                }
                Select(treeItem);
                return;
            }

            if (e.IsShiftPressed && lastSelectedItem != null)
            {
                // shift + left click selection
                bool lastSelectedItemReached = false;
                bool currentSelectedItemReached = false;
                // Selects from whichever endpoint appears first in sorted order until both are
                // reached; with sorted A, B, C, D, last clicked B and shift-clicking D selects B,
                // C and D without clearing earlier picks.
                foreach (var item in GetAllVisibleChildrenSorted())
                {
                    if (item == lastSelectedItem)
                    {
                        lastSelectedItemReached = true;
                    }
                    if (item == treeItem)
                    {
                        currentSelectedItemReached = true;
                    }
                    if (lastSelectedItemReached || currentSelectedItemReached) Select(item);

                    if (lastSelectedItemReached && currentSelectedItemReached) break;
                }
                return;
            }
            // Right-clicking an already selected item keeps the whole selection and the anchor
            // unchanged.
            if (e.IsRightButtonPressed && treeItem.IsSelected)
            {
                // if right button click on selected item - don't reset selection
                return;
            }
            else
            {
                ClearSelection();
            }

            // Only plain clicks and right clicks on unselected items move the anchor used by shift
            // ranges.
            lastSelectedItem = treeItem;

            // simple left button click
            Select(treeItem);
        }

        public void Select(ITreeItem item)
        {
            // SelectedItem always follows the most recently selected item; the list avoids
            // duplicates.
            SelectedItem = item;
            item.IsSelected = true;
            selectedItems.AddIfNotContains(item);
        }

        public void Unselect(ITreeItem item)
        {
            // Unselecting does not reset SelectedItem, which can still point at the removed item.
            selectedItems.RemoveIfExists(item);
            item.IsSelected = false;
        }

        public void ClearSelection()
        {
            // Clears flags and the list but leaves SelectedItem and lastSelectedItem as they were.
            selectedItems.ForEach(x => x.IsSelected = false);
            selectedItems.Clear();
        }
        
        #endregion

        #region IParentWindowClosingObserver
        /// <summary>
        /// Does nothing here; being virtual, derived types may override it.
        /// </summary>
        public virtual void OnParentWindowClosing()
        {
            
        }
        #endregion
    }
}
