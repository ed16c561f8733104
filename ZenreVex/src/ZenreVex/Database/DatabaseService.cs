/*
 * Static helpers over the application's PostgreSQL database: probing connections and passwords,
 * finding databases that carry the expected tables, creating and building a new database, reading
 * hand histories, and keeping counters, flags and played-date bounds as text rows in the key_value
 * table. Most queries go through string extension methods that run against the configured
 * connection. The key_value getters and setters only update rows that already exist, so
 * RefreshKeyValues (or the build scripts) must seed the keys before values are set or incremented.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using Common;
using ZenreVex.Database.Queries;
using ZenreVex.ParseAndProcess;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Database
{
    public class DatabaseService
    {
        public static string HhIdOfLastBuiltHandKey = "hh_id_of_last_built_hand";

        public static string HhCountKey = "hh_count";

        public static string BuiltHandsCountKey = "built_hands_count";

        public static string ImportNumberKey = "import_nmb";

        public static string IsHandHistoryConsistentKey = "is_handhistory_consistent";

        public static string IsPlayersPdiConsistentKey = "is_players_pdi_consistent";

        public static string MinDatePlayedKey = "min_date_played";

        public static string MaxDatePlayedKey = "max_date_played";

        public static string MaxImportedSummaryIdKey = "max_imported_summary_id";

        public static string TournamentSummariesCountKey = "tournament_summaries_count";

        public static string TournamentSummariesBuiltCountKey = "tournament_summaries_built_count";

        /// <summary>
        /// Opens and immediately disposes a connection; any exception, whether a bad password, an
        /// unknown database or an unreachable server, turns into false. Null arguments fall back to
        /// the configured server and database name.
        /// </summary>
        public static bool TryConnect(ServerConnection sc = null, string databaseName = null)
        {
            try
            {
                using (ConnectionExtensions.Open(sc ?? ConfigDbServer.I.ServerConnection, databaseName ?? ConfigDbServer.I.DatabaseName))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries two fixed passwords in order against the postgres maintenance database and returns
        /// the first one that connects, or null when neither does.
        /// </summary>
        public static string TryPasswords()
        {
            if (TryConnect(new ServerConnection{Password = "dbpass"}, "postgres"))
            {
                return "dbpass";
            }
            else if (TryConnect(new ServerConnection{Password = "postgrespass"}, "postgres"))
            {
                return "postgrespass";
            }

            return null;
        }

        public static bool TryPassword(string pass)
        {
            return TryConnect(new ServerConnection{Password = pass}, "postgres");
        }

        /// <summary>
        /// Opens a separate connection to every database on the server and keeps only those that
        /// have both the player_pdi and key_value tables.
        /// </summary>
        public static IEnumerable<string> GetTELVARELDatabases(ServerConnection sc)
        {
            return PgDatabaseHelper.GetAllDatabases(sc).Where(x => IsCalsaLia3Database(sc, x));
        }

        public static bool IsCalsaLia3Database(ServerConnection sc, string databaseName)
        {
            using (var conn = sc.Open(databaseName))
            {
                return IsCalsaLia3Database(conn);
            }
        }

        public static bool IsCalsaLia3Database(NpgsqlConnection conn)
        {
            return PgDatabaseHelper.TablesExists("player_pdi", "key_value", conn);
        }

        public static bool VerifyDatabase(ServerConnection sc = null, string databaseName = null)
        {
            using (var conn = (sc ?? ConfigDbServer.I.ServerConnection).Open(databaseName ?? ConfigDbServer.I.DatabaseName))
            {
                return IsCalsaLia3Database(conn);
            }
        }

        /// <summary>
        /// Failure to create the language is only logged, so creation continues. Failure to create
        /// the database is logged and rethrown before any build step runs.
        /// </summary>
        public static void CreateDatabase(ServerConnection sc, string databaseName)
        {
            try
            {
                using (var conn = sc.Open())
                {
                    CreateDatabaseQueries.CreateLanguage().ExecuteNonQuery(conn);
                }
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("in CreateDatabase.CreateLanguage", ex);
            }

            try
            {
                using (var conn = sc.Open())
                {
                    CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
                }
            }
            catch (Exception ex)
            {
                Logger.Main.LogException($"Can't create database \"{databaseName}\"", ex);
                throw;
            }

            // Building needs a connection to the new database, so it runs only after the CREATE
            // DATABASE above succeeded.
            BuildDatabase(databaseName, sc);
        }

        /// <summary>
        /// Runs the build script and then the post-build script, each on its own connection. If
        /// either fails, the database is dropped so a half-built copy is not left behind, and the
        /// original exception is rethrown.
        /// </summary>
        public static void BuildDatabase(string databaseName, ServerConnection sc)
        {
            try
            {
                using (var conn = sc.Open(databaseName))
                {
                    CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
                }

                using (var conn = sc.Open(databaseName))
                {
                    CreateDatabaseQueries.PostBuild().ExecuteNonQuery(conn);
                }
            }
            catch (Exception e)
            {
                Logger.Main.LogException($"Can't build database \"{databaseName}\"", e);
                try
                {
                    PgDatabaseHelper.DropDatabase(sc, databaseName);
                }
                catch (Exception)
                {
                    //ignore
                }
                throw;
            }
        }

        /// <summary>
        /// Treats the presence of the handhistory table as the sign that the build script has
        /// already run.
        /// </summary>
        public static bool IsBuilt(ServerConnection sc, string databaseName)
        {
            return PgDatabaseHelper.TableExists("handhistory", databaseName, sc);
        }

        public static IEnumerable<Hand> GetAllHands()
        {
            return "select hh_id, room_id, hh  from handhistory".ExecuteGetHands();
        }

        public static IEnumerable<Import.Entities.HandHistoryFromDb> GetAllHandHistoryRows()
        {
            return "select hh_id, room_id, hh  from handhistory".ExecuteHandHistoriesFromDb();
        }

        /// <summary>
        /// Ascending hh_id order lets a caller resume from the last processed id, for example the
        /// value stored under HhIdOfLastBuiltHandKey.
        /// </summary>
        public static IEnumerable<Hand> GetHandsWithIdGreaterThan(int hhId)
        {
            return ("select hh_id, room_id, hh  from handhistory where hh_id > " + hhId + " order by hh_id asc").ExecuteGetHands();
        }

        public static int GetIntValue(string key)
        {
            return $"select value from key_value where key = '{key}'".ExecuteInt();
        }

        /// <summary>
        /// The selector maps any returned row to true. The database counts as empty only when
        /// neither handhistory nor tournament_summaries yields a row.
        /// </summary>
        public static bool IsDatabaseEmpty()
        {
            return $"select 1 from handhistory limit 1".ExecuteSingleValue<bool>(x => true) == false
                && $"select 1 from tournament_summaries limit 1".ExecuteSingleValue<bool>(x => true) == false;
        }

        /// <summary>
        /// Values are stored as text, and null is stored as an empty string. With UPDATE only, a
        /// key missing from key_value is silently left unset.
        /// </summary>
        public static void SetValue(string key, object value)
        {
            "UPDATE key_value SET value = :value where key = :key".ExecuteNonQuery(
                new NpgsqlParameter("value", value?.ToString() ?? string.Empty),
                new NpgsqlParameter("key", (object)key ?? DBNull.Value));
        }

        public static string GetValue(string key)
        {
            var valueStr = $"SELECT value from key_value where key ='{key}'".ExecuteSingleValue(x => x.ToString());
            return valueStr;
        }

        /// <summary>
        /// Reads the current number and writes back the sum. For example, a stored 5 incremented by
        /// 3 writes '8'. A zero increment skips both round trips.
        /// </summary>
        public static void IncrementValue(string key, int value)
        {
            if (value != 0)
            {
                $"UPDATE key_value SET value ='{GetIntValue(key) + value}' where key = :key".ExecuteNonQuery(
                    new NpgsqlParameter("key", (object)key ?? DBNull.Value));
            }
        }

        /// <summary>
        /// Uses the hh_id sequence's last value as the hand count. A fresh PostgreSQL sequence also
        /// reports 1, so for 1 the real row count is taken, which tells an empty table (0) from one
        /// with a single hand (1).
        /// </summary>
        public static int GetHandsCount()
        {
            int lastHhId = "SELECT last_value FROM handhistory_hh_id_seq".ExecuteInt();

            if (lastHhId == 1)
            {
                return "SELECT count(*) FROM handhistory".ExecuteInt();
            }

            return lastHhId;
        }

        /// <summary>
        /// True when a hand with this game number exists for the given room. The room enum is
        /// stored as its integer value.
        /// </summary>
        public static bool DatabaseContainsHand(long gamenumber, Poker.Rooms room)
        {
            return ($"select 1 from handhistory where gamenumber = {gamenumber} and room_id={(int)room}").ExecuteSingleValue<int>() == 1;
        }

        /// <summary>
        /// Flags are stored as 1 or 0, and any other stored number reads as false.
        /// </summary>
        public static bool IsPlayersPdiConsistent
        {
            get => GetIntValue(IsPlayersPdiConsistentKey) == 1;
            set => SetValue(IsPlayersPdiConsistentKey, value ? 1 : 0);
        }

        public static bool IsHandHistoryConstistent
        {
            get => GetIntValue(IsHandHistoryConsistentKey) == 1;
            set => SetValue(IsHandHistoryConsistentKey, value ? 1 : 0);
        }

        /// <summary>
        /// An empty stored value reads as DateTime.MinValue, so any real played date compares as
        /// later. Dates are written in a fixed invariant format that DateTimeHelper.Parse reads
        /// back.
        /// </summary>
        public static DateTime MaxDatePlayed
        {
            get
            {
                // GetValue is called twice here, so the check and the parse are two separate
                // queries.
                if (!string.IsNullOrEmpty(GetValue(MaxDatePlayedKey)))
                {
                    return DateTimeHelper.Parse(GetValue(MaxDatePlayedKey));
                }

                return DateTime.MinValue;
            }

            set => SetValue(MaxDatePlayedKey, value.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Mirrors MaxDatePlayed: an empty value reads as DateTime.MaxValue, so any real date
        /// compares as earlier.
        /// </summary>
        public static DateTime MinDatePlayed
        {
            get
            {
                if (!string.IsNullOrEmpty(GetValue(MinDatePlayedKey)))
                {
                    return DateTimeHelper.Parse(GetValue(MinDatePlayedKey));
                }

                return DateTime.MaxValue;
            }

            set => SetValue(MinDatePlayedKey, value.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture));
        }

        public static int GetBuiltHandsCount()
        {
            return GetIntValue(BuiltHandsCountKey);
        }

        /// <summary>
        /// Wipes key_value and reseeds default rows: the import number starts at 1, counters at 0,
        /// both consistency flags at 1, and both dates empty so the date getters return their
        /// extreme values.
        /// </summary>
        public static void RefreshKeyValues()
        {
            PgDatabaseHelper.ClearTable("key_value");

            @"INSERT INTO key_value VALUES
            ('import_nmb', '1'),
            ('built_hands_count','0'),
            ('hh_count','0'),
            ('hh_id_of_last_built_hand','0'),
            ('is_handhistory_consistent','1'),
            ('is_players_pdi_consistent','1'),
            ('min_date_played',''),
            ('max_date_played','');".ExecuteNonQuery();
        }

        public static void UpdateDatabase()
        {
            CreateDatabaseQueries.UpdateDatabase();
        }

    }
}
