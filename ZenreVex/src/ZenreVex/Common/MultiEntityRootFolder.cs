/*
 * Root of a folder tree whose leaf items wrap entities of type T; it tracks the selected entity
 * and raises events for creation, cloning, selection changes and closing. Creating an entity
 * clears the selection and asks the registered Factory for an object with a unique name. It then
 * finds that object's tree item, moves it into the target folder and selects it. Static flags mark
 * creation and deletion as in progress for code that runs during them. SaveIntoFiles rebuilds this
 * folder on disk from the tree, then saves each entity into its parent folder's directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class MultiEntityRootFolder<T> : RootFolder where T : MultiEntity
    {
        [CompareIgnore]
        public ITreeObserver Observer { get; set; }

        #region Observers

        public event Action<MultiEntityRootFolder<T>> Closed;
        public event Action<MultiEntityTreeItem<T>> EntityCreated;
        public event Action<MultiEntityTreeItem<T>> EntityCloned;
        public event Action<T> SelectedEntityChanged;
        
        /// <summary>
        /// When set, each newly created entity is also opened through the registered
        /// IMultiEntityEditorService.
        /// </summary>
        public bool EditEntityInSeparateEditor;

        #endregion

        #region  Fields, properties

        [CompareIgnore]
        public T SelectedEntity
        {
            get => this.selectedEntity;
            set
            {
                // The comparison is taken before assigning, so SelectedEntityChanged fires only
                // when a different value is set; assigning the current entity again raises
                // nothing.
                var isNewEntitySelected = this.selectedEntity != value;
                selectedEntity = value;

                if (isNewEntitySelected)
                    this.SelectedEntityChanged?.Invoke(value);
            }
        }

        private HashSet<int> entityIds;

        private T selectedEntity;

        /// <summary>
        /// Static, so it is shared by every root folder of the same T; it is true only while
        /// CreateEntityExecute runs.
        /// </summary>
        public static bool IsExecutingCreateEntity;
        /// <summary>
        /// Set before the factory call so code run during creation can read the target folder's
        /// path; it is not cleared afterward.
        /// </summary>
        public static string CreatingEntityTargetFolderPath;
        
        public static bool IsDeleteSelectionExecuting;

        #endregion

        #region Commands

        public RelayCommand<FolderTreeItem> CreateEntityCommand { get; set; }

        private void InitializeCommands() =>
            this.CreateEntityCommand = new RelayCommand<FolderTreeItem>(this.CreateEntityExecute);

        #endregion


        #region CreateEntityExecute

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateEntityExecute(FolderTreeItem selectedFolder)
        {
            IsExecutingCreateEntity = true;

            this.ClearSelection();

            // Falls back to the selected folder, then to the root itself, so the command also
            // works with a null parameter.
            selectedFolder = selectedFolder ?? this.SelectedFolder ?? this;

            CreatingEntityTargetFolderPath = selectedFolder.GetFullPath();
            // GetTreeItem below looks the new entity up by Id among this tree's children, so its
            // item is found only if the object is already in the tree by then.
            T entity = Workflow.Get<Factory<T>>().CreateObject(MultiEntityHelper.CreateNewUniqueName<T>());

            if (entity != null)
            {
                var item = this.GetTreeItem(entity);

                this.Select(item);

                if (selectedFolder != this)
                    selectedFolder.MoveItem(item, true, true, 0);

                this.SelectedItem = item;

                if (this.EditEntityInSeparateEditor)
                    Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(entity);
                this.EntityCreated?.Invoke(item);
            }

            IsExecutingCreateEntity = false;
        }
        #endregion

        #region Overrides

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DeleteSelectionExecute()
        {
            // Static flag that code reached from the base deletion can read to tell that a
            // selection delete is running.
            IsDeleteSelectionExecuting = true;

            base.DeleteSelectionExecute();

            IsDeleteSelectionExecuting = false;
        }


        #endregion

        #region MyRegion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveIntoFiles()
        {
            // Deleting everything first means files of entities or folders no longer in the tree
            // do not stay on disk.
            DirectoryHelper.DeleteIfExists(TreeHelper.GetAbsolutePath(this)); // удаляет папку If Exists
            Directory.CreateDirectory(TreeHelper.GetAbsolutePath(this)); // создаёт пустую папку

            // Folders are recreated before any entity is saved, so every entity's target directory
            // exists when its file is written.
            foreach (var folder in this.GetAllChildren().OfType<FolderTreeItem>())
                Directory.CreateDirectory(TreeHelper.GetAbsolutePath(folder));

            foreach (var item in this.GetAllChildren().OfType<MultiEntityTreeItem<T>>())
            {
                // The directory comes from the item's current parent folder, so where an entity
                // sits in the tree decides where it is saved.
                item.Entity.PathDirectory = TreeHelper.GetAbsolutePath(item.ParentFolder);
                item.Entity.SaveEntity();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMultiEntityItemCloned(MultiEntityTreeItem<T> clonItem) =>
            this.EntityCloned?.Invoke(clonItem);

        /// <summary>
        /// Matches by Id rather than by object, so a different instance with the same Id finds the
        /// same item; returns null when none matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiEntityTreeItem<T> GetTreeItem(T entity) =>
            this.GetAllChildren().OfType<MultiEntityTreeItem<T>>().FirstOrDefault(x => x.Entity.Id == entity.Id);

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnParentWindowClosing() => this.Closed?.Invoke(this);

        #region OnSelectionChanged

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectionChangedExecute(object item)
        {
            // Non-null items that are not entity items, such as folders, leave the selection
            // unchanged, while null clears SelectedEntity.
            if (item != null && !(item is MultiEntityTreeItem<T>))
                return;

            this.SelectedEntity = (item as MultiEntityTreeItem<T>)?.Entity;
        }

        #endregion
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EntityOnNameChanged(T x)
        {
            // Keeps the tree item's displayed name in step with the renamed entity; an entity with
            // no item in this tree is ignored.
            var item = this.GetTreeItem(x);
            if (item != null)
                item.Name = x.Name;
        }
    }
}
