/*
 * Mirrors tree changes reported through ITreeObserver onto the disk. Folder moves, deletions,
 * creations and renames become matching directory operations, and a moved entity item has its file
 * relocated. Each handler expects the tree to already show the change. The old location is rebuilt
 * from the origin folder plus the item's name, and the new one is read from the item's current
 * position through TreeHelper.GetAbsolutePath. Entity PathDirectory values are updated to the new
 * directories.
 */
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Синхронизирует элементы отображенияMultiEntityTreeItem  с файлами на диске
    /// </summary>
    public partial class TreesFilesSyncManager<T> : ITreeObserver where T : MultiEntity
    {
        public string RootDirectory;

        public void OnItemMoved(ITreeItem treeItem, FolderTreeItem origin, FolderTreeItem destination)
        {
            string sourceFile = null;
            string destFile = null;
            switch (treeItem)
            {
                case MultiEntityTreeItem<T> item:

                    item.Entity.PathDirectory = TreeHelper.GetAbsolutePath(destination);

                    // The source is rebuilt from origin because the item already sits under
                    // destination. For example, origin path P and file name N give P\N.
                    sourceFile = TreeHelper.GetAbsolutePath(origin) + "\\" + item.Entity.GetFileName();
                    destFile = TreeHelper.GetAbsolutePath(item);

                    // The file moves only when it exists at the source and nothing exists at the
                    // destination. A repeated notification or a name clash therefore leaves the
                    // files untouched and does not throw.
                    if (File.Exists(sourceFile) && !File.Exists(destFile))
                        File.Move(sourceFile, destFile);
                    break;
                case FolderTreeItem folder:
                    OnFolderMoved(folder, origin, destination);
                    break;
            }

        }

        public void OnFolderMoved(FolderTreeItem folder, FolderTreeItem origin, FolderTreeItem destination)
        {
            Directory.Move(TreeHelper.GetAbsolutePath(origin) + "\\" + folder.FolderName, TreeHelper.GetAbsolutePath(folder));
            // After the directory moves, each entity item returned by GetAllChildren gets its
            // PathDirectory set to its own parent's new absolute path.
            folder.GetAllChildren().OfType<MultiEntityTreeItem<T>>().ForEach(x=> x.Entity.PathDirectory = TreeHelper.GetAbsolutePath(x.ParentFolder));
        }


        public void OnFolderDeleted(FolderTreeItem folder)
        {
            DirectoryHelper.DeleteIfExists(TreeHelper.GetAbsolutePath(folder));
        }

        public void OnFolderCreated(FolderTreeItem folder)
        {
            DirectoryHelper.CreateIfNotExists(TreeHelper.GetAbsolutePath(folder));
        }

        public void OnFolderRenamed(FolderTreeItem folder, string previousFolderName)
        {
            // When the folder has no parent, the prefix is null, so the old path becomes just a
            // backslash followed by the previous name.
            var absolutePath = folder.ParentFolder == null ? null : TreeHelper.GetAbsolutePath(folder.ParentFolder);
            Directory.Move(absolutePath + "\\" + previousFolderName, TreeHelper.GetAbsolutePath(folder));
        }

        private void OnEntityCreated(T entity)
        {
            
            // Acts only while a create-entity operation is running. A file with the entity's name
            // found in the type's default directory is moved into the target folder, and the
            // entity's PathDirectory is set to that folder.
            if (MultiEntityRootFolder<T>.IsExecutingCreateEntity)
            {
                DirectoryHelper.CreateIfNotExists(MultiEntityRootFolder<T>.CreatingEntityTargetFolderPath);
                if (File.Exists(PathsProvider.GetAbsoluteDir<T>() + "\\" + entity.GetFileName()))
                {
                    File.Move(PathsProvider.GetAbsoluteDir<T>() + "\\" + entity.GetFileName(), MultiEntityRootFolder<T>.CreatingEntityTargetFolderPath + "\\" + entity.GetFileName());
                    entity.PathDirectory = MultiEntityRootFolder<T>.CreatingEntityTargetFolderPath;
                }
            }

        }
    }

       
}
