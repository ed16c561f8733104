/*
 * Keeps several trees of the same entity type in step. When one tree reports a change through
 * ITreeObserver, the same change is replayed into every other registered tree. Folders are matched
 * across trees by full path through GetFullPath and FindFolder, and entity items are matched by
 * comparing their Entity. A tree joins through Add and leaves when its Closed event fires, after
 * which it no longer receives changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Синхронизирует объекты вида MultiEntityTreeItem  в разных деревьях(старые/новые колоды/плеерные ренджи)
    /// </summary>
    public partial class TreesSyncManager<T> : ITreeObserver where T : MultiEntity
    {
        /// <summary>
        /// Registered trees. This must be assigned before Add is called, because Add calls
        /// Trees.Add directly.
        /// </summary>
        public List<MultiEntityRootFolder<T>> Trees;

        public void Add(MultiEntityRootFolder<T> tree)
        {
            Trees.Add(tree);
            // Subscribing here lets a closed tree unregister itself, so later changes are no
            // longer replayed into it.
            tree.Closed += OnTreeClosed;
        }

        public void OnTreeClosed(MultiEntityRootFolder<T> tree)
        {
            Trees.Remove(tree);
        }

        private void OnEntityDeleted(T entity)
        {
            foreach (var tree in Trees)
            {
                // ToList collects the matches first, so the children are not removed while
                // GetAllChildren is still being enumerated.
                tree.GetAllChildren().OfType<MultiEntityTreeItem<T>>().Where(x => x.Entity == entity)
                    .ToList().ForEach(x => x.ParentFolder.RemoveItem(x, true));
            }
        }

        private void OnEntityCloned(MultiEntityClonedEventArgs<T> e)
        {
            foreach (var tree in Trees)
            {
                // The clone goes into the folder that holds the source entity in that tree, or
                // into the tree's root if the source is not found there.
                var folder =

                    tree.GetAllChildren().OfType<MultiEntityTreeItem<T>>().FirstOrDefault(x => x.Entity == e.Source)
                        ?.ParentFolder ?? tree;

                folder.AddItem(new MultiEntityTreeItem<T>(e.Clon, folder, folder.UndoRedoManager), true);
            }
        }

        private void OnEntityCreated(T entity)
        {
            foreach (var tree in Trees)
            {
                // Outside a create-entity operation, the new item goes to the root. During one, it
                // goes into the folder whose full path equals the target path, falling back to the
                // root when that tree has no such folder.
                var folder =
                        !MultiEntityRootFolder<T>.IsExecutingCreateEntity
                            ? tree
                            : tree.GetAllChildren().OfType<FolderTreeItem>().FirstOrDefault(x =>
                              x.GetFullPath() ==
                              MultiEntityRootFolder<T>.CreatingEntityTargetFolderPath) ?? tree
                        ;

                folder.AddItem(new MultiEntityTreeItem<T>(entity, folder, folder.UndoRedoManager), false);

            }
        }

        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            if (treeItem == null)
                throw new ArgumentNullException(nameof(treeItem));
            if (origin == null)
                throw new ArgumentNullException(nameof(origin));
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));

            var rootFolder = treeItem.GetRootFolder();
            var currentFullPath = origin.GetFullPath();
            var destinationFullPath = destination.GetFullPath();
            // The tree that raised the change already shows it, so only the other trees are
            // updated. In each one, the item is looked up under the old path and placed at the
            // index it now has in the source tree. For example, if it is now third in its new
            // parent, index 2 is passed.
            foreach (var tree in Trees.NotEqual(rootFolder))
            {

                // An entity item is searched for only among the direct children of the origin
                // folder. A tree that lacks that folder or that item is skipped.
                if (treeItem is MultiEntityTreeItem<T> item)
                {
                    var currentFolder = tree.FindFolder(currentFullPath);
                    var multiEntityTreeItem = currentFolder?.Children?.OfType<MultiEntityTreeItem<T>>()
                        .FirstOrDefault(x => x.Entity == item.Entity);

                    if (multiEntityTreeItem == null)
                        continue;

                    if (treeItem.ParentFolder == null)
                        throw new ArgumentException("treeItem.ParentFolder");

                    var destFolder = tree.FindFolder(destinationFullPath);
                    // When this tree has no destination folder, the move is skipped without error.
                    destFolder?.MoveItem(multiEntityTreeItem, false, false,
                        treeItem.ParentFolder.Children.IndexOf(treeItem));
                }

                if (treeItem is FolderTreeItem treeItemFolder)
                {
                    if (treeItem.ParentFolder == null)
                        throw new ArgumentException("treeItem.ParentFolder");

                    var destFolder = tree.FindFolder(destinationFullPath);
                    // The moved folder is located by appending its name to the origin path. For
                    // example, origin A and folder B give A\B.
                    destFolder?.MoveItem(tree.FindFolder(currentFullPath + "\\" + treeItemFolder.FolderName), false,
                        false, treeItem.ParentFolder.Children.IndexOf(treeItem));
                }
            }
        }

        public void OnFolderDeleted(FolderTreeItem folder)
        {
            var rootFolder = folder.GetRootFolder();
            var currentFullPath = folder.GetFullPath();

            foreach (var tree in Trees.NotEqual(rootFolder))
            {
                var existingFolder = tree.FindFolder(currentFullPath);
                // Removal goes through the parent, so a matching folder that has no parent stays
                // in place.
                if (existingFolder != null)
                    existingFolder.ParentFolder?.RemoveItem(existingFolder, true);
            }
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            if (folder == null)
                throw new ArgumentNullException(nameof(folder));
            if (folder.ParentFolder == null)
                throw new InvalidOperationException("Parent folder can't be null");

            var rootFolder = folder.GetRootFolder();
            var originParentFullPath = folder.ParentFolder.GetFullPath();
            // NotNull skips null entries. A tree that lacks the parent folder is skipped, and the
            // folder is not created there.
            foreach (var tree in Trees.NotEqual(rootFolder).NotNull())
            {
                var folderTreeItem = tree.FindFolder(originParentFullPath);

                if (folderTreeItem == null)
                    continue;

                // Each copy is built with the target tree's undo manager and observer, not the
                // source tree's.
                folderTreeItem.AddItem(new FolderTreeItem(folder.FolderName, folderTreeItem,
                    folderTreeItem.UndoRedoManager, folderTreeItem.Observer), true);
            }
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            var rootFolder = folder.GetRootFolder();

            // A rename leaves the parent path unchanged. The old folder is found under that path
            // by its previous name, compared case-insensitively.
            var originParentFullPath = folder.ParentFolder.GetFullPath();
            foreach (var tree in Trees.NotEqual(rootFolder))
            {
                var renamedFolder = tree.FindFolder(originParentFullPath)?.GetChildFolders()
                    .FirstOrDefault(x => string.Equals(x.FolderName, previousFolderName, StringComparison.OrdinalIgnoreCase));
                if (renamedFolder != null)
                    renamedFolder.FolderName = folder.FolderName;
            }
        }
    }

       
}
