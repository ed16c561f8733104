/*
 * A folder node in an undoable tree: it holds child items in an observable collection, links back
 * to its parent folder, and raises change notifications for selection, edit mode, expansion and
 * search state. Inserts, removes, moves and renames push inverse operations onto the shared
 * UndoRedoManager, and UndoTransaction groups multi-step actions into one undo entry. Moves,
 * renames and deletions are reported to the ITreeObserver. Paste and drop checks reject moving a
 * folder into itself or a descendant, into its current parent, or beside a sibling folder whose
 * name matches ignoring case. Recursive enumerators walk the tree for all children, visible
 * selection, search hits and a sorted visible view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Properties;

namespace ZenreVex.Common
{
    public class FolderTreeItem : ObservableObject, 
                                    ITreeItem, ISelectable, 
                                    IHasParent, IExpandable, 
                                    ISearchableItemsProvider, 
                                    ISearchableFolder,
                                    IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Passed on to clones; InsertItem and RemoveItem record no undo when it is null.
        /// </summary>
        [CompareIgnore]
        public readonly UndoRedoManager UndoRedoManager;

        public ObservableCollection<ITreeItem> Children { get; set; }
        /// <summary>
        /// Null marks a root: FolderExists then returns false, name verification is skipped, and
        /// GetFullPath starts from this folder.
        /// </summary>
        public FolderTreeItem ParentFolder { get; set; }

        [CompareIgnore]
        public ITreeObserver Observer { get; set; }

        #endregion

        #region Fields

        private bool _isSelected;
        private bool _isInEditMode;
        private string _folderName;
        private bool _isExpanded;
        private bool _hasSearchHitedItems;

        #endregion

        #region ISelectable Realization

        [CompareIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public void Select(bool toSelect = true)
        {
            IsSelected = toSelect;
        }

        #endregion

        #region IEditable

        [CompareIgnore]
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                _isInEditMode = value;
                RaisePropertyChanged("IsInEditMode");
            }
        }

        public string FolderName
        {
            get
            {

                return _folderName;
            }
            set
            {
                // A name already used by another sibling folder, compared ignoring case, is
                // dropped silently, and the old name and all notifications stay as they were.
                if (FolderExists(value)) return;
                // a root keeps the relative folder it is given (\Config\ExpressionStats); a folder's own name is checked
                if (ParentFolder != null && !DirectoryHelper.VerifyFolderName(value)) return;

                var oldValue = _folderName;
                // Undo is recorded only for a real change between two non-null names, so the first
                // assignment from the constructor (old value null) records nothing.
                var isNeedToPushUndo = _folderName != null && value != null && value != _folderName;

                _folderName = value;
                // The observer hears of a rename, with the old name, only while the folder is in
                // edit mode.
                if(isNeedToPushUndo && IsInEditMode)
                    Observer.OnFolderRenamed(this, oldValue);
                if (isNeedToPushUndo && oldValue != null)
                    UndoRedoManager.Push(new UndoRedoOperation<FolderTreeItem>(
                        x=> x.FolderName = oldValue), this, "Rename Folder");
                RaisePropertyChanged("FolderName");
            }
        }

        #endregion

        #region IExpandable Realization

        [CompareIgnore]
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        #endregion

        public object Parent
        {
            get
            {
                return ParentFolder;
            }
            set
            {
                // Any non-null value that is not a FolderTreeItem makes this cast throw.
                ParentFolder = (FolderTreeItem)value;
            }
        }

        #region ISearchableFolder Realization

        public bool HasSearchHitedItems
        {
            get { return _hasSearchHitedItems; }
            set
            {
                _hasSearchHitedItems = value;
                RaisePropertyChanged("HasSearchHitedItems");
            }
        }

        #endregion

        #region Commands

        public ICommand PasteCommand { get; set; }
        public ICommand RenameCommand { get; set; }

        private void InitializeCommands()
        {
            PasteCommand = new RelayCommand(PasteExecute, PasteCanExecute);
            RenameCommand = new RelayCommand(RenameExecute);
        }

        private void PasteExecute()
        {
            // All moves of one paste become a single undo step.
            using (new UndoTransaction(UndoRedoManager, "FolderTreeItem.PasteExecute"))
            {
                var buf = Buffer.GetData<List<ITreeItem>>();
                if (buf == null)
                    return;

                if (buf.Count == 0)
                    return;

                // Each item is inserted at index 0, so pasting [a, b] leaves b above a at the top
                // of this folder.
                MoveItems(buf,true);
                IsExpanded = true;
            }
        }

        private bool PasteCanExecute()
        {
            var buf = Buffer.GetData<List<ITreeItem>>();
            if (buf == null) return false;
            if (buf.Count == 0) return false;
            // Only the first buffered item's root is compared, so the paste stays within one tree.
            if (TreeHelper.GetRootFolder(this) != TreeHelper.GetRootFolder(buf.First())) return false;

            if (buf.Any(x =>
                {
                    // Pasting into the item's current parent or into itself is refused.
                    if (x.ParentFolder == this || x == this)
                        return true;

                    var folder = x as FolderTreeItem;
                    if (folder == null)
                        return false;

                    // A folder cannot be pasted into one of its own descendants.
                    if (folder.Contains(this))
                        return true;

                    // A buffered folder whose name matches one of this folder's child folders,
                    // ignoring case, blocks the paste.
                    return GetChildFolders().Any(y =>
                        string.Equals(y.FolderName, folder.FolderName, StringComparison.OrdinalIgnoreCase));
                })) return false;

            return true;
        }


        #endregion

        /// <summary>
        /// A null or empty list does nothing; otherwise each item moves in list order inside one
        /// transaction.
        /// </summary>
        public void MoveItems(List<ITreeItem> items, bool toPushUndo = true, bool toNotifyObserver = true)
        {
            if(items == null || items.Count == 0)
                return;

            using (new UndoTransaction(UndoRedoManager, "MoveItems"))
            {
                foreach (var item in items)
                    MoveItem(item, toPushUndo, toNotifyObserver);
            }
        }

        #region ITreeItem Realization

        public void MoveItem(ITreeItem item, bool toPushUndo = true, bool toNotifyObserver = true,
            int insertionIndex = 0)
        {
            var itemBuf = item;
            var originFolder = itemBuf.ParentFolder;
            // The old position is captured before removal, so undo can put the item back exactly
            // where it was; the item must already have a parent folder.
            var insertionIndexBuf = originFolder.Children.IndexOf(itemBuf);

            // The undo step calls MoveItem on the origin folder, which records its own reverse
            // move.
            if (toPushUndo)
                UndoRedoManager.Push(new UndoRedoOperation<FolderTreeItem>(a =>
                {
                    originFolder.MoveItem(itemBuf, true, true, insertionIndexBuf);
                }), this, "MoveBack to " + originFolder.FolderName);

            // Both steps pass false so that only the single move operation above is recorded.
            item.ParentFolder.RemoveItem(item, false);
            InsertItem(insertionIndex, item, false);
            if (toNotifyObserver)
                Observer.OnItemMoved(item, originFolder, this);
        }

        public virtual string GetPartialPath()
        {
            return FolderName;
        }

        public virtual string GetFullPath()
        {
            // For a root named Root with child A, the child's path is "\Root\A"; a null parent
            // adds nothing before the leading backslash.
            string buf = ParentFolder?.GetFullPath() +"\\"+ FolderName;
            return buf;
        }

        /// <summary>
        /// Получить все дочерние элементы рекурсивно
        /// </summary>
        public IEnumerable<ITreeItem> GetAllChildren()
        {
            // Depth-first pre-order: each child comes before the contents of that child.
            foreach (var childTreeItem in Children)
            {
                yield return childTreeItem;

                var childFolder = childTreeItem as FolderTreeItem;
                if (childFolder == null) continue;

                foreach (var grandChild in childFolder.GetAllChildren())
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Selected direct children come first, then selections inside expanded child folders; a
        /// collapsed folder hides its whole subtree, even selected descendants.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibileSelection()
        {
            foreach (var childTreeItem in Children.Where(x=>x.IsSelected))
            {
                yield return childTreeItem;
            }

            foreach (var childTreeItem in Children.OfType<FolderTreeItem>())
            {
                if (!childTreeItem.IsExpanded) continue;

                foreach (var item in childTreeItem.GetAllVisibileSelection())
                    yield return item;
            }
        }

        public IEnumerable<ITreeItem> GetAllVisibleSelectionInSearchMode()
        {
            // Direct children count only when this folder is flagged as having hits, and only
            // those that hit the search and are selected.
            if (this.HasSearchHitedItems)
                foreach (var childItem in Children.OfType<ISearchableItem>()
                    .Where(x=>x.HitsSearchCriteria).Cast<ITreeItem>()
                    .Where(x=>x.IsSelected))
                    yield return childItem;

            // Unlike the normal walk, recursion ignores IsExpanded and visits every child folder.
            foreach (var childFolder in GetChildFolders())
                foreach (var item in childFolder.GetAllVisibleSelectionInSearchMode())
                        yield return item;
        }

        /// <summary>
        /// Child folders come first, sorted, each followed at once by its own sorted contents when
        /// expanded; then the sorted non-folder items. Collapsed folders are still yielded
        /// themselves.
        /// </summary>
        public IEnumerable<ITreeItem> GetAllVisibleChildrenSorted()
        {
            var children = GetChildFolders();
            if (children.Count() > 0)
            {
                var childrenList = children.ToList();
                childrenList.Sort(new TreeItemsSortComparer());

                foreach (var childTreeItem in childrenList)
                {
                    yield return childTreeItem;

                    {
                        var childFolder = childTreeItem;
                        if (childFolder == null)
                            continue;

                        if (!childFolder.IsExpanded)
                            continue;
                    }

                    foreach (var item in childTreeItem.GetAllVisibleChildrenSorted())
                        yield return item;
                }
            }

            var childItems = GetChildrenExceptFolders().ToList();
            if (childItems.Count > 0)
            {
                childItems.Sort(new TreeItemsSortComparer());
                foreach (var childItem in childItems)
                    yield return childItem;
            }
        }

        public IEnumerable<ITreeItem> GetChildrenExceptFolders()
        {
            return Children.Where(x => !(x is FolderTreeItem));
        }

        public void AddItem(ITreeItem item, bool toPushUndo = true)
        {
            InsertItem(Children.Count, item, toPushUndo);
        }

        public void InsertItem(int index, ITreeItem item, bool toPushUndo = true)
        {
            var thisValue = this;
            // The undo step removes the item again and records its own reverse insert.
            if (UndoRedoManager != null & toPushUndo)
                UndoRedoManager.Push(new UndoRedoOperation<FolderTreeItem>(x =>
                {
                    thisValue.RemoveItem(item, true);
                }), this, "FolderTreeItem.RemoveItem");

            // The parent link is set before insertion, so handlers watching Children already see
            // the new parent.
            item.ParentFolder = this;

            Children.Insert(index, item);
        }

        public void RemoveItemIfExists(ITreeItem item, bool toPushUndo)
        {
            if (Children.Contains(item))
                RemoveItem(item, toPushUndo);
        }

        public bool RemoveItem(ITreeItem item, bool toPushUndo = true)
        {
            // A missing item returns false with nothing recorded; the captured index lets undo
            // reinsert at the same position.
            var index = Children.IndexOf(item);
            if (index < 0) return false;

            var thisValue = this;
            if (UndoRedoManager != null & toPushUndo)
                UndoRedoManager.Push(new UndoRedoOperation<FolderTreeItem>(x =>
                {
                    thisValue.InsertItem(index, item, true);
                }), this, "FolderTreeItem.AddItem");

            // The item's ParentFolder is left unchanged here; callers that move items set it
            // through InsertItem.
            Children.Remove(item);
            return true;
        }

        public void UnselectAll()
        {
            // Clears selection in the whole subtree, not only direct children.
            GetAllChildren().ForEach(x => x.Select(false));
        }

        public IEnumerable<ITreeItem> GetAllSelectedChildren()
        {
            return GetAllChildren().Where(x => x.IsSelected);
        }

        public bool Contains(ITreeItem item, bool toIncludeSubFolders = true)
        {
            return Contains(x => x == item, toIncludeSubFolders);
        }

        public bool Contains(Func<ITreeItem, bool> predicate, bool toIncludeSubFolders = true)
        {
            // Direct children are tested first; subfolders are searched recursively only when
            // toIncludeSubFolders is true.
            return Children.Any(predicate) ||
                   (toIncludeSubFolders && GetChildFolders().Any(
                       x => x.Contains(predicate, toIncludeSubFolders)));
        }

        public ITreeItem GetTreeItem(Func<ITreeItem, bool> predicate)
        {
            // Returns the first match in depth-first pre-order, or null.
            var buf = GetAllChildren().FirstOrDefault(predicate);
            return buf;
        }

        public IEnumerable<FolderTreeItem> GetChildFolders()
        {
            return Children.OfType<FolderTreeItem>();
        }

        public bool CanReceive(ITreeItem item)
        {
            // A folder is refused if it is this folder, an ancestor of it, already a direct child,
            // or shares a name with a child folder ignoring case.
            var value = item as FolderTreeItem;
            if (value != null)
            {
                if (value == this || value.Contains(this))
                    return false;

                if (Contains(item, false))
                    return false;

                return GetChildFolders().All(x =>
                    !string.Equals(x.FolderName, value.FolderName, StringComparison.OrdinalIgnoreCase));
            }

            // Any other item is refused only when it is already a direct child.
            var result = !Contains(item, false);
            return result;
        }

        public void Receive(ITreeItem item)
        {
            // Removal from the old parent and appending here are recorded as one undo step; the
            // item goes to the end of Children.
            using (new UndoTransaction(UndoRedoManager, "ReceiveItem"))
            {
                item.ParentFolder.RemoveItem(item);
                AddItem(item);
            }
        }

        public bool CanReceive(List<ITreeItem> items)
        {
            // Each item must pass the single-item check, and no listed folder may contain another
            // listed item.
            return items.All(CanReceive) && CanMoveItems(items);
        }

        public void Receive(List<ITreeItem> items)
        {
            using (new UndoTransaction(UndoRedoManager, "ReceiveTreeItems"))
            {
                items.ForEach(Receive);
            }
        }

        public static bool CanMoveItems(List<ITreeItem> items)
        {
            // An empty list is reported as not movable.
            if (items.Count == 0)
                return false;

            foreach (var folder in items.OfType<FolderTreeItem>())
            {
                foreach (var pairItem in items.NotEqual(folder))
                {
                    // Moving a folder together with something inside it would move that item
                    // twice, so such a selection is refused.
                    if (folder.Contains(pairItem))
                        return false;
                }
            }

            return true;
        }

        #endregion

        #region ISearchableFolder Realization

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            // Searchable items from the whole subtree, in depth-first order.
            return GetAllChildren().OfType<ISearchableItem>();
        }

        public IEnumerable<ISearchableFolder> GetChildSearhableFolders()
        {
            return Children.OfType<ISearchableFolder>();
        }

        public IEnumerable<ISearchableItem> GetChildSearchableItems()
        {
            return Children.OfType<ISearchableItem>();
        }

        #endregion

        #region IDataErrorInfo Implementation

        [CompareIgnore]
        public string this[string columnName] {
            // Only FolderName on a non-root folder is validated, returning the duplicate-name
            // message when another sibling folder has the same name; every other column gets null.
            get
            {
                if (columnName == "FolderName")
                {
                    if (ParentFolder != null)
                    {
                        if (FolderExists(FolderName))
                            return Properties.Common.FolderWithSameNameExists;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// No object-level error is ever reported.
        /// </summary>
        public string Error { get { return string.Empty; } }

        #endregion

        public virtual object GetDragData()
        {
            // The drag payload is the visible selection of the whole tree, starting from the root,
            // not only this folder's subtree.
            var selectedItems = TreeHelper.GetRootFolder(this).GetAllVisibileSelection().ToList();
            return selectedItems;
        }

        public override string ToString()
        {
            return GetFullPath();
        }

        public FolderTreeItem FindFolder(string folderFullPath)
        {
            // Paths are compared exactly, so case differences fail to match; the search is
            // depth-first and returns null when nothing matches.
            if (GetFullPath() == folderFullPath)
                return this;

            foreach (var folder in GetChildFolders())
            {
                var target = folder.FindFolder(folderFullPath);
                if (target != null)
                    return target;
            }

            return null;
        }

        public void OnDeleted()
        {
            // Children are notified first, over a copied list so handlers may change Children; the
            // folder itself is reported last.
            Children.ToList().ForEach(x=>x.OnDeleted());

            Observer.OnFolderDeleted(this);
        }

        #region TreeItem Realization

        /// <summary>
        /// Deep copy: a parentFolder is required, so a root cannot be cloned this way. The clone is
        /// linked to the parent but not added to its Children, and its own children are added
        /// without undo.
        /// </summary>
        public ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer)
        {
            if (parentFolder == null)
                throw new ArgumentNullException("parentFolder");

            var clonedFolder = new FolderTreeItem(FolderName, parentFolder, undoRedoManager, observer);

            Children.ForEach(x=>clonedFolder.AddItem(x.Clone(undoRedoManager, clonedFolder, observer),false));

            return clonedFolder;
        }

        #endregion

        #region Private Methods

        public FolderTreeItem(string name, FolderTreeItem parentFolder, UndoRedoManager undoRedoManager, ITreeObserver observer)
        {
            // UndoRedoManager, ParentFolder and Children are set before FolderName, because the
            // setter's duplicate and validity checks read the parent and its children. A name
            // those checks reject leaves the folder name null.
            UndoRedoManager = undoRedoManager;
            ParentFolder = parentFolder;
            Observer = observer;
            Children = new ObservableCollection<ITreeItem>();

            FolderName = name;
            InitializeCommands();
        }

        private void RenameExecute()
        {
            // Edit mode lets a later FolderName change notify the observer.
            IsInEditMode = true;
        }

        private bool FolderExists(string folderName)
        {
            // Only sibling folders under the same parent are checked, excluding this folder
            // itself.
            if (ParentFolder == null)
                return false;

            return ParentFolder.GetChildFolders()
                .Any(x => x != this && string.Equals(x.FolderName, folderName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
