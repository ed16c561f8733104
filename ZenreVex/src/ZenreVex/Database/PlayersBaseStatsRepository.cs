/*
 * Keeps every player's base stats in memory, keyed by nickname and room. Load fills them once from
 * the players table, and UpdateBaseStats counts them up one hand at a time. Each counted hand also
 * queues the player in the current insert batch, if he is new to the dictionary, or else in the
 * update batch. FlushChanges swaps those batches out and writes them to the database. One lock
 * guards the dictionary and both batches, and WaitLoadingPlayers returns once Load has finished,
 * whether it read the table or failed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The base stats (hands, vpip, pfr, limp) of every player, kept in the players table: loaded once, added to
    /// as hands are imported, the changed and new players written back by FlushChanges.
    /// </summary>
    public class PlayersBaseStatsRepository : IBaseStatsProvider
    {
        private readonly Dictionary<NicknameRoom, Player> _players = new Dictionary<NicknameRoom, Player>();
        private readonly ManualResetEvent _loaded = new ManualResetEvent(false);
        private readonly object _lockObject = new object();
        /// <summary>
        /// Players first seen since the last flush. FlushChanges replaces this object with a new
        /// one rather than clearing it.
        /// </summary>
        private InsertPlayersCash _inserts = new InsertPlayersCash();
        private UpdatePlayersCash _updates = new UpdatePlayersCash();

        public bool IsLoaded { get; private set; }

        public void LoadInBackground()
        {
            Task.Factory.StartNew(Load, TaskCreationOptions.LongRunning);
        }

        public void Load()
        {
            try
            {
                // Runs on the program's own connection; the rows are read inside the select but
                // stored only under the lock below.
                var players = "select room_id, nickname, vpip_cases, pfr_cases, vpip_opps, limp_cases, limp_opps, hands from players"
                    .ExecuteQuery(dr => new Player
                    {
                        Room = (Rooms)dr[0].ToInt(),
                        Nickname = dr[1].ToString(),
                        BaseStats = new BaseStats
                        {
                            VpipCases = dr[2].ToInt(),
                            PfrCases = dr[3].ToInt(),
                            VpipOpps = dr[4].ToInt(),
                            LimpCases = dr[5].ToInt(),
                            LimpOpps = dr[6].ToInt(),
                            Hands = dr[7].ToInt()
                        }
                    }, null, null, Level.Debug);

                // A row overwrites any entry with the same key, so a player counted by
                // UpdateBaseStats before Load gets here takes the table's numbers instead.
                lock (_lockObject)
                    foreach (var player in players)
                        _players[player.NicknameRoom] = player;
            }
            catch (Exception e)
            {
                LogSessions.Database.LogExceptionUnique("in PlayersBaseStatsRepository.Load", e);
            }
            finally
            {
                // Set in finally so that waiters are released even when the query throws; the
                // dictionary then holds only the players counted since.
                IsLoaded = true;
                _loaded.Set();
            }

            // the players list waits for them (PlayersListViewModel)
            Workflow.EventAggregator.GetEvent<PlayerBaseStatsLoaded>().Publish(_players.Count);
        }

        public void WaitLoadingPlayers()
        {
            _loaded.WaitOne();
        }

        /// <summary>
        /// The player's base stats; null when no hand of the player is known.
        /// </summary>
        public BaseStats Get(string nickname, Rooms room)
        {
            lock (_lockObject)
                return _players.TryGetValue(nickname.ToNicknameRoom(room), out var player) ? player.BaseStats : null;
        }

        public void UpdateBaseStats(PlayerLightParseData data, Rooms room)
        {
            UpdateBaseStats(data.Nickname, room, data.DidVpip, data.DidPfr, data.HadVpipOpp, data.DidLimp, data.HadLimpOpp);
        }

        /// <summary>
        /// Adds one hand of the player to the base stats.
        /// </summary>
        public void UpdateBaseStats(string nickname, Rooms room, bool didVpip, bool didPfr, bool hadVpipOpp, bool didLimp, bool hadLimpOpp)
        {
            lock (_lockObject)
            {
                var key = nickname.ToNicknameRoom(room);
                // A player's first hand counted, with didVpip and hadVpipOpp, gives Hands 1,
                // VpipCases 1 and VpipOpps 1, with the rest at 0, and queues him in _inserts. Each
                // later hand queues him in _updates.
                var isNew = !_players.TryGetValue(key, out var player);
                if (isNew)
                    _players.Add(key, player = new Player { Nickname = nickname, Room = room, BaseStats = new BaseStats() });

                var stats = player.BaseStats;
                stats.Hands++;
                if (didVpip) stats.VpipCases++;
                if (didPfr) stats.PfrCases++;
                if (hadVpipOpp) stats.VpipOpps++;
                if (didLimp) stats.LimpCases++;
                if (hadLimpOpp) stats.LimpOpps++;

                if (isNew)
                    _inserts.Add(player);
                else
                    _updates.Add(player);
            }
        }

        /// <summary>
        /// Writes the players added and changed since the last flush to the database.
        /// </summary>
        public void FlushChanges()
        {
            InsertPlayersCash inserts;
            UpdatePlayersCash updates;
            lock (_lockObject)
            {
                // Swapping under the lock lets imports keep counting into fresh batches while the
                // old ones are written without holding it.
                inserts = _inserts;
                updates = _updates;
                _inserts = new InsertPlayersCash();
                _updates = new UpdatePlayersCash();
            }

            // Inserts go first: a player first counted in this batch is also in updates for his
            // later hands.
            inserts.Execute();
            updates.Execute();
        }
    }
}
