using System;
using Common;

namespace ZenreVex.Database
{
    /// <summary>A Holdem Manager 2 database, imported as a side tracker: its hands' texts stand in handhistories,
    /// numbered by pokerhand_id and dated by handtimestamp; compiledplayerresults_month is found only in its databases.</summary>
    public class HM2Service : SideTrackerServiceBase
    {
        public HM2Service(string databaseName, ServerConnection serverConnection)
        {
            DatabaseName = databaseName;
            ServerConnection = serverConnection;
        }

        /// <summary>
        /// This table is looked for to tell a Holdem Manager 2 database from other trackers'
        /// databases.
        /// </summary>
        public override string UniqueTable => "compiledplayerresults_month";

        public override int GetLastHandIdInDatabase()
        {
            return "SELECT MAX(pokerhand_id) FROM handhistories".ExecuteInt(GetConnection());
        }

        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            // Reads hands after the last imported one, up to the maximum read just before. Hands
            // written meanwhile wait for the next call: 120 and 150 read hands 121 to 150.
            return $"SELECT handhistory FROM handhistories WHERE pokerhand_id > {lastImportedHandId} AND pokerhand_id <= {lastHandIdInDatabase} ORDER BY pokerhand_id";
        }

        protected override string GetAllHandsQuery()
        {
            return "SELECT handhistory FROM handhistories ORDER BY pokerhand_id";
        }

        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            // Gives hands played at or after the date, lowest number first.
            return $"SELECT handhistory FROM handhistories WHERE handtimestamp >= '{minDatePlayed:yyyy-MM-dd HH:mm:ss}' ORDER BY pokerhand_id";
        }
    }
}
