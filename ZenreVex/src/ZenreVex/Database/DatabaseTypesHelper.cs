/*
 * Checks whether a named database on a server matches one or more known database types, logging
 * and returning false on any exception instead of throwing.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using Npgsql;

namespace ZenreVex.Database
{
    public class DatabaseTypesHelper
    {
        public static DatabaseTypes AllDatabaseTypes = DatabaseTypes.HM1 | DatabaseTypes.HM2 | DatabaseTypes.PT4 | DatabaseTypes.TELVAREL2 | DatabaseTypes.TELVAREL3;
        /// <summary>
        /// The same set as AllDatabaseTypes, minus TELVAREL2 and TELVAREL3.
        /// </summary>
        public static DatabaseTypes SideTrackers = DatabaseTypes.HM1 | DatabaseTypes.HM2 | DatabaseTypes.PT4;

        public static bool VerifyAnyOfType(ServerConnection sc, string databaseName, DatabaseTypes databaseTypes)
        {
            try
            {
                // Any stops at the first flag value from GetFlags that verifies; if GetFlags
                // yields nothing, the result is false.
                return EnumHelper.GetFlags(databaseTypes).Any(x => VerifyDatabaseType(sc, databaseName, x));
            }
            catch (Exception e)
            {
                LogSessions.Database.LogException("in DatabaseTypesHelper.VerifyAnyOfType ", e);
                return false;
            }
        }

        public static bool VerifyDatabaseType(ServerConnection sc, string databaseName, DatabaseTypes dbTypes)
        {
            try
            {
                // TELVAREL3 is checked through DatabaseService, and every other type goes to its
                // side-tracker service. In both branches the connection is disposed as soon as the
                // check returns.
                if (dbTypes == DatabaseTypes.TELVAREL3)
                {
                    using (NpgsqlConnection connection = sc.Open(databaseName))
                        return DatabaseService.IsCalsaLia3Database(connection);
                }
                else
                {
                    using (NpgsqlConnection connection = sc.Open(databaseName))
                        return SideTrackersHelper.GetSideTrackerService(dbTypes, null, sc).VerifyDatabaseType(connection);
                }
            }
            catch (Exception e)
            {
                LogSessions.Database.LogException($"in VerifyDatabaseType {dbTypes}", e);
                return false;
            }
        }
    }
}
