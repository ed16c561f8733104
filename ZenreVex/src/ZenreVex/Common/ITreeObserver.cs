namespace ZenreVex.Common
{
    /// <summary>
    /// Is told of the changes of a folder tree
    /// </summary>
    public interface ITreeObserver
    {
        /// <summary>
        /// origin and destination are the folders the item left and entered.
        /// </summary>
        void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination);

        void OnFolderDeleted(FolderTreeItem folder);

        void OnFolderCreated(FolderTreeItem folder);

        void OnFolderRenamed(FolderTreeItem folder, string previousFolderName);
    }
}
