namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// Tells how well a text hits the searched text: a priority, int.MaxValue when it does not
    /// </summary>
    public interface ISearchHitPolicy
    {
        /// <summary>
        /// The lower the priority, the better the hit.
        /// </summary>
        int GetHitSearchedTextPriority(string text, string searchedText);
    }
}
