/*
 * A node of a searchable tree: its subfolders and items can be walked, and HasSearchHitedItems
 * marks folders holding hits.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchableFolder
    {
        bool HasSearchHitedItems { get; set; }

        IEnumerable<ISearchableFolder> GetChildSearhableFolders();

        IEnumerable<ISearchableItem> GetChildSearchableItems();
    }
}
