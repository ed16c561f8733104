/*
 * Reads hand-history text from a side tracker's PostgreSQL database, with subclasses supplying the
 * SQL and the table that identifies the database type. GetNewHands keeps a last-imported hand id
 * between calls, so each call returns only hands added since the previous one. Every query opens
 * its connection through GetConnection, so DatabaseName and ServerConnection must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Common;
using ZenreVex.Common;
using Gurock.SmartInspect;

namespace ZenreVex.Database 
{
    public abstract class SideTrackerServiceBase : ISideTrackerService
    {
        public string DatabaseName { get; set; }

        public ServerConnection ServerConnection { get; set; }
        
        /// <summary>
        /// -1 means no baseline yet: the first GetNewHands call yields nothing and only records the
        /// current highest id.
        /// </summary>
        public int LastImportedHandId = -1;
        public abstract string UniqueTable { get; }

        public abstract int GetLastHandIdInDatabase();

        /// <summary>
        /// Iterator: nothing runs, and LastImportedHandId does not advance, until the result is
        /// enumerated to its end.
        /// </summary>
        public virtual IEnumerable<string> GetNewHands() //get hands with id grather than the last exported hand
        {
            int lastHandsBetweenGames = GetLastHandIdInDatabase();
            // Example: marker 300 and database max 200 give 100 > 50, so a warning is logged, no
            // hands are returned and the marker drops to 200. Marker 100 and max 160 query the
            // range between them.
            if (LastImportedHandId - lastHandsBetweenGames > 50)
            {
                LogSessions.AutoImport.LogErrorUnqiue("Trying to autoimport from side tracker it is importing hands", "aisidetracker", Level.Warning);
            }
            else if (LastImportedHandId >= 0)
            {
                foreach (string hand in GetNewHandsQuery(LastImportedHandId, lastHandsBetweenGames).ExecuteQuery((dr) =>
                {
                    string handStr = dr[0].ToString();

                    // Text starting with "File" or "ile" is cut by FromFirstToEnd at the
                    // two-character sequence backslash-n.
                    if (handStr.StartsWith("File"))
                    {
                        handStr = handStr.FromFirstToEnd("\\n");
                    }
                    else if (handStr.StartsWith("ile"))
                    {
                        handStr = handStr.FromFirstToEnd("\\n");
                    }
                    return handStr;
                }, GetConnection()))
                    yield return hand;
            }

            // This runs after the loop, so only a fully enumerated call moves the marker.
            LastImportedHandId = lastHandsBetweenGames;
        }

        protected abstract string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase);

        protected abstract string GetAllHandsQuery();
        protected abstract string GetAllHandsQuery(DateTime minDatePlayed);

        public IEnumerable<string> GetAllHands()
        {
            return GetAllHandsQuery().ExecuteQuery((dr) => dr[0].ToString(), GetConnection());
        }

        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            return GetAllHandsQuery(minDatePlayed).ExecuteQuery((dr) => ZenreVex.Import.UnnecessaryStrokesHelper.RemoveFirstIfUnnecessary(dr[0].ToString()), GetConnection());
        }

        public bool VerifyDatabaseType(NpgsqlConnection conn)
        {
            // Matches a database to this subclass by checking that its UniqueTable exists.
            return PgDatabaseHelper.TableExists(UniqueTable, conn);
        }

        public NpgsqlConnection GetConnection()
        {
            return ServerConnection.Open(DatabaseName);
        }
    }
}
