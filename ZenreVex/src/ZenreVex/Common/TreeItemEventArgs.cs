using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Часть системы событий в дереве
    /// </summary>
    public class TreeItemEventArgs
    {
        /// <summary>
        /// Public mutable fields; every subscriber receives the same instance.
        /// </summary>
        public RootFolder RootFolder;
        public ITreeItem Item;
        public int ItemIndex;
    }
}
