using System;
using Common;

namespace ZenreVex.Database
{
    /// <summary>A Holdem Manager 1 database, imported as a side tracker: its hands' texts stand in handhistories by pokerhand_id,
    /// their times in pokerhands (handtimestamp), the table that marks its databases.</summary>
    public class HM1Service : SideTrackerServiceBase
    {
        public HM1Service(string databaseName, ServerConnection serverConnection)
        {
            DatabaseName = databaseName;
            ServerConnection = serverConnection;
        }

        public override string UniqueTable => "pokerhands";

        /// <summary>
        /// The highest pokerhand_id. New hands are those above the last imported id, up to this
        /// one.
        /// </summary>
        public override int GetLastHandIdInDatabase()
        {
            return "SELECT MAX(pokerhand_id) FROM handhistories".ExecuteInt(GetConnection());
        }

        /// <summary>
        /// Covers the range (last imported, last in database], oldest first. E.g. 100 and 150 give
        /// ids 101 to 150.
        /// </summary>
        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            return $"SELECT handhistory FROM handhistories WHERE pokerhand_id > {lastImportedHandId} AND pokerhand_id <= {lastHandIdInDatabase} ORDER BY pokerhand_id";
        }

        protected override string GetAllHandsQuery()
        {
            return "SELECT handhistory FROM handhistories ORDER BY pokerhand_id";
        }

        /// <summary>
        /// The timestamp is written as text in yyyy-MM-dd HH:mm:ss using the value's own clock,
        /// with no time zone.
        /// </summary>
        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            return $"SELECT hh.handhistory FROM handhistories hh JOIN pokerhands ph ON ph.pokerhand_id = hh.pokerhand_id WHERE ph.handtimestamp >= '{minDatePlayed:yyyy-MM-dd HH:mm:ss}' ORDER BY hh.pokerhand_id";
        }
    }
}
