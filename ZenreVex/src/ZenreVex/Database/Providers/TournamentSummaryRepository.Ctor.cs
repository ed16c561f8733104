using System.Collections.Generic;
using System.Threading;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Database.Providers
{
    public partial class TournamentSummaryRepository
    {
        /// <summary>
        /// The tournament summaries of the database, read at the first question (or by LoadAsync) and added to as imported.
        /// </summary>
        public TournamentSummaryRepository()
        {
            // Keyed by tournament id and room, so one tournament id in two rooms gives two
            // entries.
            _cache = new Dictionary<CacheKey, TournamentSummaryParseData>();
            _lock = new object();
            // Starts unset, so WaitUntilLoaded blocks until the first Load has finished.
            _loadedResetEvent = new ManualResetEvent(false);
        }
    }
}
