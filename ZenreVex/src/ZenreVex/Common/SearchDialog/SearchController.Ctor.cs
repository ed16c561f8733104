namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchController
    {
        /// <param name="rootSearchableFolder">folder whose subfolders are marked as holding hits; null when the items have none</param>
        public SearchController(ISearchableItemsProvider itemsProvider, ISearchHitPolicy hitPolicy, ISearchableFolder rootSearchableFolder, int maxResultsCount)
        {
            this.itemsProvider = itemsProvider;
            this.hitPolicy = hitPolicy;
            this.rootSearchableFolder = rootSearchableFolder;
            // At most maxResultsCount items are reported as hits per search.
            this.maxResultsCount = maxResultsCount;
        }
    }
}
