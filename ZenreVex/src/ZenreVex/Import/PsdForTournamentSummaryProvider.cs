/*
 * Hands out cached player statistics for tournament summary building and remembers every nickname
 * and room it was asked for. SaveChanges later writes exactly those entries back through the cache
 * in one pass.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import.Helpers;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Import
{
    public class PsdForTournamentSummaryProvider : IPsdForTournamentSummaryProvider
    {
        private readonly PsdCache _psdCache;
        /// <summary>
        /// Для этого множества необходимо сохранить данные в БД после завершения обработки.
        /// </summary>
        private readonly HashSet<NicknameRoom> psdsWithChangedStatCounters;
        private readonly object sync;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId)
        {
            // The lock keeps GetPsd and SaveChanges from touching the set and the cache at the
            // same time.
            lock (sync)
            {
                var nicknameRoom = nickname.ToNicknameRoom(room);

                if (!psdsWithChangedStatCounters.Contains(nicknameRoom))
                {
                    psdsWithChangedStatCounters.Add(nicknameRoom);   
                }

                return _psdCache.GetPsd(nicknameRoom);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveChanges()
        {
            lock (sync)
            {
                // Every recorded entry is saved, including ones that were only read, because
                // requesting one marks it as changed; clearing afterwards lets the next batch
                // start empty.
                psdsWithChangedStatCounters.ForEach(x => _psdCache.SavePsd(x));
                psdsWithChangedStatCounters.Clear();
            }
        }
    }
}
