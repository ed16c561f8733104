using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Database.Providers
{
    public partial class TournamentSummaryRepository
    {
        private partial struct CacheKey
        {
            /// <summary>The key of a summary: its tournament in its room.</summary>
            public CacheKey(TournamentSummaryParseData data) : this(data.TournamentId, data.Room)
            {
            }
        }
    }
}
