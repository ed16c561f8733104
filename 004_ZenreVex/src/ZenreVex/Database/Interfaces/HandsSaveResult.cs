namespace ZenreVex.Database.Interfaces
{
    /// <summary>How many hands and tournament summaries a save wrote to files.</summary>
    public class HandsSaveResult
    {
        public int HandsSaved;

        public int TournamentSummariesSaved;
    }
}
