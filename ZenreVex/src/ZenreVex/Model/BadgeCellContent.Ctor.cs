namespace ZenreVex.Model
{
    public partial class BadgeCellContent
    {
        /// <summary>
        /// Leaves Badge null. GetFiltersToImport needs it set first.
        /// </summary>
        public BadgeCellContent()
        {
        }

        /// <summary>A cell content showing the badge given.</summary>
        public BadgeCellContent(Badge badge)
        {
            Badge = badge;
        }
    }
}
