namespace ZenreVex.Common
{
    /// <summary>
    /// How many hands and tournament summaries HandsSaveService wrote
    /// </summary>
    public class HandsSaveResult
    {
        /// <summary>
        /// Counts every distinct hand handled without an IOException, whether it was written or was
        /// already in its file.
        /// </summary>
        public int HandsSaved;
        public int TournamentSummariesSaved;
    }
}
