/*
 * Tracks which stored hand histories still need building and records building progress. Readers
 * pull hands from handhistory whose hh_id is above the stored last-built id and whose
 * last_import_nmb differs from the current import_nmb, in ascending id order. MarkHandAsBuilt
 * buffers progress in memory under LockObject, and Flush writes the last id and the accumulated
 * count to key_value in one batch. ClearAllStatistics resets those counters, advances import_nmb
 * and publishes StatisticsCleared.
 */
using System;
using System.Collections.Generic;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Database;
using ZenreVex.Import.Entities;

namespace ZenreVex.Import
{
    public partial class UnbuiltHandsProvider : IUnbuiltHandsProvider
    {
        /// <summary>
        /// Hands marked built since the last successful Flush; Flush adds it to built_hands_count
        /// and then zeroes it.
        /// </summary>
        protected int CountBuiltFromLastSave;
        private int _hhIdOfLastBuiltHand;
        protected object LockObject;

        protected int HhIdOfLastBuiltHand
        {
            get
            {
                // -1 marks the cache as not loaded, so the first read fetches
                // hh_id_of_last_built_hand from key_value and later reads use the cached value.
                if (_hhIdOfLastBuiltHand == -1)
                {
                    _hhIdOfLastBuiltHand = "SELECT value FROM key_value WHERE key = 'hh_id_of_last_built_hand'".ExecuteInt();
                }
                return _hhIdOfLastBuiltHand;
            }
            set => _hhIdOfLastBuiltHand = value;
        }

        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands()
        {
            // Ascending hh_id order matters because MarkHandAsBuilt stores each id as the new
            // last-built id, so processing in order keeps that id a safe resume point.
            return $@"
                SELECT hh_id, room_id, hh 
                FROM handhistory 
                WHERE hh_id > {DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)} and last_import_nmb!={
                    DatabaseService.GetIntValue("import_nmb")
                } ORDER BY hh_id asc".ExecuteHandHistoriesFromDb();
        }

        /// <summary>
        /// Runs lazily as an iterator, so the date checks and query happen on first enumeration,
        /// not at the call.
        /// </summary>
        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed)
        {
            if (minDatePlayed > DatabaseService.MaxDatePlayed)
            {
                yield break;
            }

            // A date before the earliest stored hand cannot exclude anything, so the unfiltered
            // query is reused.
            if (minDatePlayed < DatabaseService.MinDatePlayed)
            {
                foreach (HandHistoryFromDb handHistoryFromDb in GetUnbuiltHands())
                {
                    yield return handHistoryFromDb;
                }
                yield break;
            }

            // The using disposes the enumerator even when the caller stops iterating early.
            using (IEnumerator<HandHistoryFromDb> enumerator =
                $@"
                SELECT hh_id, room_id, hh 
                FROM handhistory 
                WHERE hh_id > {DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)}
                        AND date_played >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss)}'
                        AND last_import_nmb!={DatabaseService.GetIntValue("import_nmb")} ORDER BY hh_id asc"
                .ExecuteHandHistoriesFromDb().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        public static void IncrementHhCount(int value)
        {
            DatabaseService.IncrementValue(DatabaseService.HhCountKey, value);
        }

        public static void IncreamentBuiltHandsCount(int value = 1)
        {
            DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, value);
        }

        public int GetUnbuiltHandsCount()
        {
            int builtCount = DatabaseService.GetBuiltHandsCount();
            int hhCount = DatabaseService.GetHandsCount();

            // If the stored last-built id has reached the hand count, nothing is reported as
            // unbuilt; otherwise the result is a difference of totals, e.g. 120 hands and 100
            // built give 20.
            if (hhCount <= DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey))
            {
                return 0;
            }

            return hhCount - builtCount;
        }

        public int GetUnbuiltHandsCount(DateTime minDatePlayed)
        {
            if (minDatePlayed > DatabaseService.MaxDatePlayed)
            {
                return 0;
            }

            // Uses <= here, so a date equal to MinDatePlayed also falls back to the unfiltered
            // count.
            if (minDatePlayed <= DatabaseService.MinDatePlayed)
            {
                return GetUnbuiltHandsCount();
            }

            return
                $@"SELECT count(hh_id)
                            FROM handhistory 
                            WHERE 
                                hh_id > {
                        DatabaseService.GetIntValue(DatabaseService.HhIdOfLastBuiltHandKey)
                    }
                            AND date_played >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss)}'
                            AND last_import_nmb!={
                        DatabaseService.GetIntValue("import_nmb")
                    }".ExecuteInt();
        }

        public bool HasUnbuiltHands()
        {
            return GetUnbuiltHandsCount() > 0;
        }

        public void MarkHandAsBuilt(int hhId)
        {
            lock (LockObject)
            {
                HhIdOfLastBuiltHand = hhId;
                CountBuiltFromLastSave++;
                // Flush runs on the 5001st mark since the last save; calling it inside the lock is
                // fine because C# locks are reentrant for the same thread.
                if (CountBuiltFromLastSave > 5000)
                {
                    Flush();
                }
            }
        }

        public void Flush()
        {
            lock (LockObject)
            {
                // Skips the database write when nothing has been marked since the last flush.
                if (CountBuiltFromLastSave <= 0)
                {
                    return;
                }

                $@"
UPDATE key_value SET value = {this.HhIdOfLastBuiltHand} WHERE key = 'hh_id_of_last_built_hand';
UPDATE key_value SET value = value + {this.CountBuiltFromLastSave} WHERE key = 'built_hands_count'"
                    .ExecuteNonQuery();

                // Reset only after the update returns, so if ExecuteNonQuery throws the buffered
                // count is kept for the next attempt.
                this.CountBuiltFromLastSave = 0;
            }
        }

        public bool HasBuiltHands()
        {
            // Reads only the persisted count, so marks not yet flushed are not seen.
            return "SELECT value FROM key_value WHERE key = 'built_hands_count'".ExecuteInt(null, null, Level.Debug) > 0;
        }

        public static void ClearAllStatistics()
        {
            try
            {
                PgDatabaseHelper.ClearTable("player_pdi");
                $@"
UPDATE key_value SET value = 0 where key = 'built_hands_count';
UPDATE key_value SET value = 0 where key = 'hh_id_of_last_built_hand';
UPDATE key_value SET value ={DatabaseService.GetIntValue("import_nmb")}+1 where key = 'import_nmb';".ExecuteNonQuery();

                LargeObjectsTableHelper.ClearObjects();

                EventAggregator.GetEvent<StatisticsCleared>().Publish(null);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers get no signal, and the event is
                // skipped.
                Logger.Main.LogException("in ClearAllStatistics", e);
            }
        }
    }
}
