/*
 * Wraps one entity of type T as a node in a folder tree. At construction it takes the entity's
 * name, lock flag and pack name, and it keeps the entity's directory in step with the folder the
 * node sits in. Selection, cloning, the edit check and drag data all go through the root folder
 * that TreeHelper.GetRootFolder returns, which is cast to MultiEntityRootFolder<T> for cloning and
 * editing. Deleting removes the entity and pushes an undo step that restores and saves it. That
 * restore pushes a step that deletes again, so undo and redo alternate between OnDeleted and
 * OnDeletedUndo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
        /// TreeItem for multi entity tree structure
        /// </summary>
        /// <typeparam name="T">Entity type</typeparam>
        public class MultiEntityTreeItem<T> : ObservableObject, ITreeItem, ISelectable, IHasParent, IDragSource, ISearchableItem where T : MultiEntity
        {
            #region Fields
            /// <summary>
            /// Parent folder
            /// </summary>
            private FolderTreeItem _parentFolder;

            /// <summary>
            /// UndoRedoManager
            /// </summary>
            [CompareIgnore]
            private UndoRedoManager UndoRedoManager;
            /// <summary>
            /// Entity
            /// </summary>
            private T _entity;

            /// <summary>
            /// Can edit
            /// </summary>
            private System.Lazy<bool> _canEdit;

            private bool _isSelected;
            private string _name;
            /// <summary>
            /// Backing fields for the search state; their setters return early on an unchanged
            /// value, while the other setters here always raise PropertyChanged.
            /// </summary>
            private bool _hitsSearchCriteria;
            private int _searchPriority;
            private bool _isLocked;
            private string _packName;
            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets entitiy
            /// </summary>
            public T Entity { get => _entity; set => _entity = value; }
            #endregion

            #region Constructor
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="entity">Entitiy</param>
            /// <param name="parentFolder">Parent folder</param>
            /// <param name="undoRedoManager">UndoRedoManager</param>
            public MultiEntityTreeItem(T entity, FolderTreeItem parentFolder, UndoRedoManager undoRedoManager)
            {
                UndoRedoManager = undoRedoManager;
                Entity = entity;
                // Name, IsLocked and PackName are copied once here; nothing in this class reads
                // them back from the entity later.
                Name = entity.Name;
                IsLocked = entity.IsLocked;
                PackName = entity.PackName;
    // This must follow the Entity assignment, because the ParentFolder setter writes
    // Entity.PathDirectory and would dereference a null entity otherwise.
    ParentFolder = parentFolder;
                // Lazy defers the root-folder lookup until the edit command first evaluates
                // CanExecute, then caches it. Later changes to EditEntityInSeparateEditor on the
                // root are not seen by this item.
                _canEdit = new System.Lazy<bool>(() => ObjectExtensions.Cast<MultiEntityRootFolder<T>>(TreeHelper.GetRootFolder(this)).EditEntityInSeparateEditor);
                CloneCommand = new RelayCommand(CloneEntity);
                // CanEditEntity serves as the command's CanExecute, so the edit command is enabled
                // only when the root folder allows separate editing.
                EditCommand = new RelayCommand(EditEntity, CanEditEntity);
            }
            #endregion

            #region Public
            /// <summary>
            /// Gets sting path to file
            /// </summary>
            /// <returns>String path to file</returns>
            public string GetPartialPath()
            {
                // The partial path is just the entity's file name; ToString prefixes it with the
                // folder path.
                return Entity.GetFileName();
            }
            #endregion

            #region ITreeItem

            // Folder in which this entity is placed
            public FolderTreeItem ParentFolder
            {
                get { return _parentFolder; }
                set
                {
                    _parentFolder = value;
                    // A null parent leaves Entity.PathDirectory at its previous value, so
                    // detaching an item does not clear the entity's directory.
                    if (null != value)
                    {
                        Entity.PathDirectory = value.GetFullPath();
                    }
                }
            }

            /// <summary>
            /// Gets or sets is selected
            /// </summary>
            [CompareIgnore] // this ignores the EntityTreeItem.IsSelected when comparing two EntityTreeItems
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    // Notification fires even when the value is unchanged, so bindings see every
                    // assignment.
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
            /// <summary>
            /// Gets or sets name
            /// </summary>
            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
            #endregion

            #region ISearchableItem

            /// <summary>
            /// Gets searchable text
            /// </summary>
            public string SearchableText => Name;

            // Defines if the item matches the search criteria
            public bool HitsSearchCriteria
            {
                get { return _hitsSearchCriteria; }
                set
                {
                    // Skipping equal values avoids redundant change notifications when a search
                    // pass re-marks the same items.
                    if (_hitsSearchCriteria == value) return;
                    _hitsSearchCriteria = value;
                    RaisePropertyChanged(nameof(HitsSearchCriteria));
                }
            }

            // Defines the search priority of this item (Search menu order by descending)
            public int SearchPriority
            {
                get { return _searchPriority; }
                set
                {
                    if (_searchPriority == value) return;
                    _searchPriority = value;
                    RaisePropertyChanged(nameof(SearchPriority));
                }
            }
            #endregion

            #region custom features
            /// <summary>
            /// Gets or sets is locked
            /// </summary>
            public bool IsLocked
            {
                get { return _isLocked; }
                set
                {
                    _isLocked = value;
                    RaisePropertyChanged(nameof(IsLocked));
                }
            }
            /// <summary>
            /// Gets or sets packname
            /// </summary>
            public string PackName
            {
                get { return _packName; }
                set
                {
                    _packName = value;
                    RaisePropertyChanged(nameof(PackName));
                }
            }
            #endregion

            #region IHasParent

            // Do same thing as ParentFolder
            public object Parent
            {
                get { return ParentFolder; }
                // A non-null value that is not a FolderTreeItem throws InvalidCastException here.
                // Null passes through to ParentFolder.
                set { ParentFolder = (FolderTreeItem)value; }
            }
            #endregion

            #region Select

            /// <summary>
            /// Select and unselect item
            /// </summary>
            /// <param name="toSelect">Select or not</param>
            public void Select(bool toSelect = true)
            {
                // The flag is set before the root folder is told, so the root sees the item
                // already marked when it adds it to or removes it from its selection.
                IsSelected = toSelect;
                if (toSelect)
                {
                    TreeHelper.GetRootFolder(this).Select(this);
                }
                else
                {
                    TreeHelper.GetRootFolder(this).Unselect(this);
                }
            }
            #endregion

            #region Private
            public void OnDeleted()
            {
                // The undo step is pushed before the entity is removed; undoing it runs
                // OnDeletedUndo, which re-adds and saves the entity.
                UndoRedoManager.Push(x=>OnDeletedUndo(),this,"");
                Workflow.Get<Repository<T>>().RemoveAndDeleteObject(Entity);
            }
            #endregion

            #region ITreeItem

            public ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer)
            {
                // A null folder is rejected up front, because the constructor's ParentFolder
                // setter needs a folder to compute the entity's directory.
                if (null == parentFolder) throw new System.ArgumentNullException(nameof(parentFolder));
                // The new item wraps the same entity object, so its constructor rewrites that
                // shared entity's PathDirectory to the new folder's path.
                return new MultiEntityTreeItem<T>(Entity, parentFolder, UndoRedoManager);
            }
            #endregion

            #region UndoRedo
            public void OnDeletedUndo()
            {
                // The redo step is pushed first, so it deletes the entity again through OnDeleted,
                // which in turn pushes another undo step.
                UndoRedoManager.Push(x=>OnDeleted(),this, "");
                // AddObjectIfNotExists prevents a duplicate if the entity is still in the
                // repository; SaveEntity then writes the entity's file back.
                Workflow.Get<Repository<T>>().AddObjectIfNotExists(Entity);
                Entity.SaveEntity<T>();
            }
            #endregion

            #region IDragSource

            public List<object> GetDragDatas()
            {
                // Consumers read the result by position: index 0 is this item and index 1 is a
                // list of the root's currently visible selection.
                return new List<object>
                {
                    this,
                    TreeHelper.GetRootFolder(this).GetAllVisibileSelection().ToList()
                };
            }
            #endregion

            #region Object override

            public override string ToString()
            {
                // The folder path and file name are joined with a backslash, for example folder
                // "A\B" and file "x.json" give "A\B\x.json". A null ParentFolder throws here.
                return ParentFolder.GetFullPath() + "\\" + GetPartialPath();
            }
            #endregion

            #region IDragSource
            public object GetDragData()
            {
                // A single-object drag carries the entity itself rather than the tree item, unlike
                // GetDragDatas.
                return Entity;
            }
            #endregion

            #region CloneCommand

            private ICommand _cloneCommand;

            /// <summary>
            /// Gets or sets clone command
            /// </summary>
            public ICommand CloneCommand { get => _cloneCommand; set => _cloneCommand = value; }

            private void CloneEntity()
            {
                // The clone keeps the source entity's name; a null result skips both opening the
                // editor and updating the selection below.
                T clonedEntity = Workflow.Get<Factory<T>>().CloneObject(Entity.Name, Entity);

                // The editor for the clone opens before the tree selection moves to it.
                if (clonedEntity != null && ObjectExtensions.Cast<MultiEntityRootFolder<T>>(TreeHelper.GetRootFolder(this)).EditEntityInSeparateEditor)
                    Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(clonedEntity);

                if (clonedEntity != null)
                {
                    var rootFolder=ObjectExtensions.Cast<MultiEntityRootFolder<T>>(TreeHelper.GetRootFolder(this));
                    // The old selection is cleared first, so after the clone only the new item is
                    // selected.
                    rootFolder.ClearSelection();
                    var item =rootFolder.GetTreeItem(clonedEntity);
    item.Select();
                    // The root is notified after selection, so it handles a clone that is already
                    // selected.
                    rootFolder.OnMultiEntityItemCloned(item);
                }                
            }
            #endregion

            #region EditCommand
            private ICommand _editCommand;

            /// <summary>
            /// Gets or sets edit command
            /// </summary>
            public ICommand EditCommand { get => _editCommand; set => _editCommand = value; }

            private void EditEntity()
            {
                // CanExecute is checked again here, so a direct Execute call while editing is
                // disabled does nothing.
                if (EditCommand.CanExecute(null))
                    Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(Entity);
            }
            #endregion

            private bool CanEditEntity()
            {
                // The first call triggers the deferred root lookup; later calls return the cached
                // flag.
                return _canEdit.Value;
            }
        }
}
