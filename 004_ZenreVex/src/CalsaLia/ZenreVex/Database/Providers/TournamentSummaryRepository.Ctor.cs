using System.Collections.Generic;
using System.Threading;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Database.Providers
{
    public partial class TournamentSummaryRepository
    {
        /// <summary>The tournament summaries of the database by tournament and room, loaded on first use (or by LoadAsync).</summary>
        public TournamentSummaryRepository()
        {
            _cache = new Dictionary<CacheKey, TournamentSummaryParseData>();
            _lock = new object();
            _loadedResetEvent = new ManualResetEvent(false);
        }
    }
}
