namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// Item that a search box finds by its text
    /// </summary>
    public interface ISearchableItem
    {
        string SearchableText { get; }

        /// <summary>
        /// The search sets this to false for every item past the result cap, even one that would
        /// hit.
        /// </summary>
        bool HitsSearchCriteria { get; set; }

        /// <summary>
        /// The lower, the higher in the results; int.MaxValue when not hit
        /// </summary>
        int SearchPriority { get; set; }
    }
}
