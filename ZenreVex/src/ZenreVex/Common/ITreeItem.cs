using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// Item of a folder tree: a folder or an entity in it
    /// </summary>
    public interface ITreeItem
    {
        FolderTreeItem ParentFolder { get; set; }

        bool IsSelected { get; set; }

        void Select(bool toSelect = true);

        /// <summary>
        /// Name of the item's folder or file inside its parent folder
        /// </summary>
        string GetPartialPath();

        void OnDeleted();

        /// <summary>
        /// Copy of the item placed under parentFolder, bound to the given undo manager and
        /// observer.
        /// </summary>
        ITreeItem Clone(UndoRedoManager undoRedoManager, FolderTreeItem parentFolder, ITreeObserver observer);
    }
}
