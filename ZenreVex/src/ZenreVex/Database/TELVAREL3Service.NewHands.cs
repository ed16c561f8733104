using System.Collections.Generic;
using Common;

namespace ZenreVex.Database
{
    // The piece of TELVAREL3Service (a database of this program, imported as a side tracker) that makes it and reads its new hands.
    public partial class TELVAREL3Service
    {
        private int lastImportedHandId = -1;

        public TELVAREL3Service(string databaseName, ServerConnection serverConnection)
        {
            this.databaseName = databaseName;
            this.serverConnection = serverConnection;
        }

        /// <summary>The hands added since the last call (none on the first, which marks where the database stands).</summary>
        public IEnumerable<string> GetNewHands()
        {
            // coalesce turns an empty table into 0, so after the first call the mark is never
            // below 0.
            int lastHandId = "select coalesce(max(hh_id), 0) from handhistory".ExecuteInt(ServerConnection.Open(DatabaseName));
            if (lastImportedHandId >= 0)
            {
                // The range is (mark, lastHandId] in id order. Hands added after the max was read
                // wait for the next call.
                foreach (string hand in $"select hh from handhistory where hh_id > {lastImportedHandId} and hh_id <= {lastHandId} order by hh_id"
                             .ExecuteQuery(dr => dr[0].ToString(), ServerConnection.Open(DatabaseName)))
                    yield return hand;
            }

            lastImportedHandId = lastHandId;
        }
    }
}
