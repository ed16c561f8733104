/*
 * Fans out tree events to several observers through a single ITreeObserver: each callback (item
 * moved, folder deleted, created or renamed) is passed with the same arguments to every entry in
 * the Observers array.
 */
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Proxy
    /// </summary>
    public partial class TreeItemObserverProxy : ITreeObserver
    {
        private ITreeObserver[] _Observers;

        /// <summary>
        /// Must be assigned before any event arrives; the proxy itself never fills it.
        /// </summary>
        public ITreeObserver[] Observers
        {
            get => _Observers;
            set => _Observers = value;
        }

        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            Observers.ForEach(x => x.OnItemMoved(treeItem, origin, destination));
        }

        public void OnFolderDeleted(FolderTreeItem folder)
        {
            Observers.ForEach(x => x.OnFolderDeleted(folder));
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            Observers.ForEach(x => x.OnFolderCreated(folder));
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            Observers.ForEach(x => x.OnFolderRenamed(folder, previousFolderName));
        }
    }
}
