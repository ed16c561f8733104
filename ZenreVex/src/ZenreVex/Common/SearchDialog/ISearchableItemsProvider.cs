/*
 * Supplies the items a search runs over; SearchMultiEntityDialogViewModel passes itself as one.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchableItemsProvider
    {
        IEnumerable<ISearchableItem> GetSearchableItems();
    }
}
