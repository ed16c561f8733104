/*
 * Caches per-player statistics records keyed by nickname and room, loading them from the database
 * on request and writing them back. Per-record saves lock the cache collection and then the record
 * itself. Full flushes take a snapshot and empty the cache under that lock, then save each record
 * outside it. Auto-import flushes save only the changed records that hold data, then reset their
 * flag while keeping them cached. A partial variant creates blank partial records and streams them
 * through a bulk copy writer, and a players updater turns the distinct players added into one
 * UPDATE statement.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class PsdCache : KeyValueCache<NicknameRoom, PlayerStatisticsData>, IPlayerStatisticsDataProvider
    {
        public bool IsFlushing = false;

        /// <summary>
        /// Write-only switch: assigning true subscribes a Clear of the whole cache to the
        /// manual-import-stopped event, and assigning false throws NotSupportedException.
        /// </summary>
        public bool ClearOnManualImportStopped
        {
            set
            {
                if (value)
                    EventAggregator.GetEvent<ManualImportStopped>().Subscribe(o => Clear());
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        public bool IsEmpty
        {
            get { return CachedItems.Count == 0; }
        }

        /// <summary>
        /// Returns the stored record for the player, or a new empty record tied to that player when
        /// the database provider returns null, so callers never receive null.
        /// </summary>
        public override PlayerStatisticsData LoadItem(NicknameRoom player)
        {
            var item = new PsdFromDatabaseProvider().GetPsd(player);
            if (item == null)
            {
                item = new PlayerStatisticsData();
                item.Player = player;
            }
            return item;
        }

        /// <summary>
        /// Saves nothing when the player is not cached. The lock order is the collection first,
        /// then the record.
        /// </summary>
        public void SavePsd(NicknameRoom player)
        {
            lock (CachedItems)
            {
                var pdata = CachedItems?.GetValue(player);
                if (pdata != null)
                    lock (pdata)
                    {
                        SavePsd(pdata);
                    }
            }
        }

        public virtual void SavePsd(PlayerStatisticsData psd)
        {
            PsdSaveHelper.OverridePsdData(psd);
        }

        /// <summary>
        /// The cache is emptied before saving, so a lookup during the save loop misses the cache.
        /// Nulling each slot lets a saved record be collected while the loop continues.
        /// </summary>
        public virtual void FlushAllItems()
        {
            List<PlayerStatisticsData> psds = null;

            lock (CachedItems)
            {
                psds = CachedItems.Values.ToList();
                CachedItems.Clear();
            }

            for (int i = 0; i < psds.Count; i++)
            {
                var psd = psds[i];
                lock (psd)
                {
                    SavePsd(psd);
                }

                psds[i] = null;
            }
        }

        /// <summary>
        /// False for an empty cache. A flagged record only counts once it has at least one hand.
        /// </summary>
        public bool HasChangedAfterAutoImport()
        {
            lock (CachedItems)
            {
                return CachedItems.Values.Any(x => x.TotalHandsCount > 0 && x.IsChangedByAutoImport);
            }
        }

        /// <summary>
        /// Only the snapshot is taken under the collection lock. Filtering and saving run outside
        /// it, each save under that record's own lock.
        /// </summary>
        public void FlushChangedByAutoImport()
        {
            LogSessions.AutoImport.EnterMethod("FlushChangedByAutoImport");
            List<PlayerStatisticsData> psds;
            var cachedItems = CachedItems;
            lock (cachedItems)
            {
                psds = CachedItems.Values.ToList();
            }

            // A record qualifies with hands or tournament summaries plus the auto-import flag. The
            // flag is cleared only after its save, inside the same lock.
            foreach (var psd in psds.Where(x => (x.TotalHandsCount > 0 || x.TournamentSummaries.Count > 0) && x.IsChangedByAutoImport))
            {
                lock (psd)
                {
                    SavePsd(psd);
                    psd.IsChangedByAutoImport = false;
                }
            }
            LogSessions.AutoImport.LeaveMethod("FlushChangedByAutoImport");
        }

        /// <summary>
        /// Under memory pressure, every record not flagged by auto import is evicted, so unsaved
        /// auto-import changes stay cached.
        /// </summary>
        protected virtual void MemoryLimitReachedHandler(MemoryEventArgs e)
        {
            lock (CachedItems)
            {
                CachedItems.RemoveAll(x => !x.Value.IsChangedByAutoImport);
            }
        }

        public virtual PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            return base.GetItem(player);
        }
    }

    public class PsdPartialCache : PsdCache
    {
        /// <summary>
        /// Never reads the database: each key gets a blank record marked partial.
        /// </summary>
        public override PlayerStatisticsData LoadItem(NicknameRoom player)
        {
            return new PlayerStatisticsData()
            {
                Player = player,
                IsPartial = true,
            };
        }

        /// <summary>
        /// Per-record saves are refused in this variant. Flushing writes through the copy writer
        /// instead.
        /// </summary>
        public override void SavePsd(PlayerStatisticsData psd)
        {
            throw new NotSupportedException();
        }

        public override void FlushAllItems()
        {
            List<PlayerStatisticsData> psds = null;

            lock (CachedItems)
            {
                psds = CachedItems.Values.ToList();
                CachedItems.Clear();
            }

            // The id groups one flush's counter entries, and the counter name also carries the
            // flush size.
            int id = IdHelper.GenerateUniqueId();
            using (var copyin = new SavePsdCachePartialCopyIn())
            {
                for (int i = 0; i < psds.Count; i++)
                {
                    LogSessions.Main.IncCounter($"SavedPsd tot = {psds.Count}, {id}");
                    var psd = psds[i];
                    psds[i] = null;
                    lock (psd)
                        copyin.Write(psd);
                }
            }
        }

        /// <summary>
        /// Empty override, so partial records are never evicted under memory pressure.
        /// </summary>
        protected override void MemoryLimitReachedHandler(MemoryEventArgs e)
        {
        }
    }

    public class UpdatePlayersCash : InsertPlayersCash
    {
        /// <summary>
        /// Players queued for update. The set ignores duplicates, so each player yields at most one
        /// row.
        /// </summary>
        private HashSet<Player> upds = new HashSet<Player>();

        public override void Add(Player player)
        {
            base.Add(player);
            if (upds.Contains(player))
                return;
            upds.Add(player);
        }

        public override void GetBulkStr(Player player)
        {
        }

        /// <summary>
        /// With a non-empty set this runs the base execution once and then clears the set. With an
        /// empty set nothing runs.
        /// </summary>
        public override void Execute()
        {
            while (upds.Count > 0)
            {
                base.Execute();
                upds.Clear();
            }
        }

        /// <summary>
        /// Builds an UPDATE from an inline VALUES list. For example, a player in room 2 named ab
        /// produces the row (2,'ab',vpip_cases,pfr_cases,vpip_opps,limp_cases,limp_opps,hands).
        /// Rows update only when an existing row matches on room_id and nickname.
        /// </summary>
        public override string GetQuery()
        {
            System.Text.StringBuilder builder;

            builder = new System.Text.StringBuilder();
            builder.Append("\r\nUPDATE players SET\r\nvpip_cases =insvalues.vpip_cases,\r\npfr_cases = insvalues.pfr_cases,\r\nvpip_opps = insvalues.vpip_opps,\r\nlimp_cases = insvalues.limp_cases,\r\nlimp_opps = insvalues.limp_opps,\r\nhands = insvalues.hands\r\nFROM( VALUES\r\n");

            // Only the first row has no leading comma.
            bool hasRows = false;
            foreach (Player player in upds)
            {
                if (hasRows)
                {
                    builder.Append(",\n(");
                }
                else
                {
                    builder.Append("\n(");
                    hasRows = true;
                }

                builder.Append((int)player.Room);
                builder.Append(",'");
                // The nickname is the only quoted value and passes through ReplacePgChars. The
                // stat counts are appended unquoted.
                builder.Append(PgDatabaseHelper.ReplacePgChars(player.Nickname));

                builder.Append("',");
                builder.Append(player.BaseStats.VpipCases);
                builder.Append(",");
                builder.Append(player.BaseStats.PfrCases);
                builder.Append(",");
                builder.Append(player.BaseStats.VpipOpps);
                builder.Append(",");
                builder.Append(player.BaseStats.LimpCases);
                builder.Append(",");
                builder.Append(player.BaseStats.LimpOpps);
                builder.Append(",");
                builder.Append(player.BaseStats.Hands);
                builder.Append(")");
            }

            builder.Append(") as insvalues (room_id, nickname, vpip_cases, pfr_cases, vpip_opps,limp_cases, limp_opps, hands)\r\nWHERE \r\nplayers.room_id = insvalues.room_id AND players.nickname = insvalues.nickname");
            return builder.ToString();
        }
    }
}
