using System;
using Common;

namespace ZenreVex.Database
{
    /// <summary>A PokerTracker 4 database, imported as a side tracker: the texts of cash hands stand in cash_hand_histories (id_hand, history),
    /// of tournament hands in tourney_hand_histories, their dates in cash_hand_summary and tourney_hand_summary (date_played).
    /// The hands added since the last call are read by the cash hands' numbers, the one sequence the base service follows.</summary>
    public class PT4Service : SideTrackerServiceBase
    {
        public PT4Service(string databaseName, ServerConnection serverConnection)
        {
            DatabaseName = databaseName;
            ServerConnection = serverConnection;
        }

        /// <summary>
        /// This table is looked for to tell a PokerTracker 4 database from other trackers'
        /// databases.
        /// </summary>
        public override string UniqueTable => "cash_hand_histories";

        public override int GetLastHandIdInDatabase()
        {
            return "SELECT MAX(id_hand) FROM cash_hand_histories".ExecuteInt(GetConnection());
        }

        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            // New hands come from cash_hand_histories only. Tournament hands are read only through
            // GetAllHands.
            return $"SELECT history FROM cash_hand_histories WHERE id_hand > {lastImportedHandId} AND id_hand <= {lastHandIdInDatabase} ORDER BY id_hand";
        }

        protected override string GetAllHandsQuery()
        {
            // UNION ALL keeps every row and sets no order, so cash and tournament hands come in
            // whatever order the server gives.
            return "SELECT history FROM cash_hand_histories UNION ALL SELECT history FROM tourney_hand_histories";
        }

        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            string date = minDatePlayed.ToString("yyyy-MM-dd HH:mm:ss");
            // Each history is joined to its summary row for the date, so a history without a
            // summary row is left out.
            return $"SELECT h.history FROM cash_hand_histories h JOIN cash_hand_summary s ON s.id_hand = h.id_hand WHERE s.date_played >= '{date}' " +
                   $"UNION ALL SELECT h.history FROM tourney_hand_histories h JOIN tourney_hand_summary s ON s.id_hand = h.id_hand WHERE s.date_played >= '{date}'";
        }
    }
}
