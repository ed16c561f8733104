/*
 * Keeps an in-memory cache of parsed tournament summaries, keyed by tournament id and room, filled
 * from the tournament_summaries table. Load reads every row's data column, deserializes it with
 * ProtoHelper and adds entries whose key is not yet present. IsLoading, IsLoaded and a
 * ManualResetEvent track that load. FindSummary and LoadIfNotLoaded start it lazily under the
 * shared _lock, LoadAsync runs it on a thread-pool task, and Add inserts single entries. Summary
 * text is not cached: FindSummaryText queries the database on each call.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Database.Providers
{
    public partial class TournamentSummaryRepository : ITournamentSummaryTextProvider
    {
        /// <summary>
        /// Every read and write of this dictionary happens inside lock (_lock).
        /// </summary>
        private readonly Dictionary<CacheKey, TournamentSummaryParseData> _cache;
        private readonly object _lock;
        /// <summary>
        /// Reset at the start of Load and set in its finally block, so waiters are released whether
        /// the load succeeds or throws.
        /// </summary>
        private readonly ManualResetEvent _loadedResetEvent;
        private bool _isLoading;
        private bool _isLoaded;

        public bool IsLoading
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isLoading; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _isLoading = value; }
        }

        public bool IsLoaded
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isLoaded; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _isLoaded = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TournamentSummaryParseData FindSummary(long tournamentId, Rooms room)
        {
            lock (_lock)
            {
                // Fills the cache before the lookup, so the first caller pays the cost of the full
                // table read.
                LoadIfNotLoaded();
                TournamentSummaryParseData result;
                // A missing key leaves result null, so callers get null rather than an exception.
                _cache.TryGetValue(new CacheKey(tournamentId, room), out result);
                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(TournamentSummaryParseData data)
        {
            lock (_lock)
            {
                var key = new CacheKey(data);
                // A duplicate key throws here. Load instead keeps the first entry for a key and
                // silently skips the rest.
                if (_cache.ContainsKey(key))
                {
                    throw new System.InvalidOperationException(
                        $"Tournament summary for tournament #{data.TournamentId} has been already added to cache");
                }
                else
                {
                    _cache.Add(key, data);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task LoadAsync()
        {
            // Load runs on a thread-pool thread, and the returned task completes when that load
            // has finished or thrown.
            await Task.Run(() => Run());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadIfNotLoaded()
        {
            lock (_lock)
            {
                if (IsLoading)
                {
                    // Blocks on the event while still holding _lock.
                    WaitUntilLoaded();
                    return;
                }

                if (!IsLoaded)
                {
                    // Load is entered with _lock already held. Monitor locks are re-entrant, so
                    // its own lock statement does not block this thread.
                    Load();
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load()
        {
            // we don't want to lock whole function, so if there's no work -- skipping all
            if (IsLoading) return;
            if (IsLoaded) return;

            lock (_lock)
            {
                LogSessions.Database.EnterMethod("TournamentSummaryRepository.Load");
                // Resetting the event makes WaitUntilLoaded block until this load ends.
                _loadedResetEvent.Reset();
                IsLoading = true;
                try
                {
                    var iStart = 0;
                    var timer = Stopwatch.StartNew();
                    // Each row's first column is read as a byte array and deserialized into a
                    // TournamentSummaryParseData.
                    foreach (var data in "select data from tournament_summaries".ExecuteQuery(dr => ProtoHelper.Deserialize<TournamentSummaryParseData>((byte[])dr[0])))
                    {
                        // AddIfNotExists keeps the first row for each tournament and room pair, so
                        // duplicate rows do not throw.
                        _cache.AddIfNotExists(new CacheKey(data), data);
                        iStart++;
                    }
                    timer.Stop();

                    LogSessions.Database.LogMessage($"Loaded {iStart} summaries for {timer.Elapsed}.");

                    // Set only after every row has been read. If a row fails, the finally block
                    // still clears IsLoading and sets the event, but IsLoaded stays false, so a
                    // later call loads again.
                    IsLoaded = true;
                }
                finally
                {
                    IsLoading = false;
                    _loadedResetEvent.Set();
                }
                LogSessions.Database.LeaveMethod("TournamentSummaryRepository.Load");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WaitUntilLoaded()
        {
            // After any Load has finished, the event stays set, so this returns at once until the
            // next Reset.
            _loadedResetEvent.WaitOne();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string FindSummaryText(long tournamentId, Rooms room)
        {
            // Casts the room to ushort to match the room_id column and returns the summary text
            // column for that tournament.
            return $"select summary from tournament_summaries where tournament_id = {tournamentId} and room_id = {(ushort)room}".ExecuteString();
        }

        #region Private
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Run()
        {
            Load();
        }
        #endregion

        #region CacheKey
        private partial struct CacheKey
        {
            private long TournamentId;
            private Rooms Room;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CacheKey(long tournamentId, Rooms room)
            {
                Room = room;
                TournamentId = tournamentId;
            }
        }
        #endregion
    }
}
