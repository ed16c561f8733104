/*
 * Builds a Repository<T> rooted at the folder's full path, using T's file extension and the bin
 * directory.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class RepositoryLoadHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Repository<T> LoadRepositoryFromRootFolder<T>(MultiEntityRootFolder<T> rootFolder) where T : MultiEntity
        {
            var rep = new Repository<T>(new SaveLoadObjectProto(), rootFolder.GetFullPath(), PathsProvider.GetExtension<T>(), PathsProvider.BinDirectory);

            // Adds the entity of every MultiEntityTreeItem<T> among the folder's children; OfType
            // skips children of any other type.
            rootFolder.GetAllChildren().OfType<MultiEntityTreeItem<T>>().ForEach(x => rep.AddObject(x.Entity));

            return rep;
        }
    }
}
