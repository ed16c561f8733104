/*
 * Reports whether tournament_summaries already holds a row for the given tournament id and room,
 * by treating a query result of 1 as found.
 */
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class TournamentSummaryDuplicatesService
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsImported(long tournamentId, Rooms room)
        {
            // The room enum goes into the query as its integer value.
            var str = string.Format("SELECT 1 FROM tournament_summaries where tournament_id = {0} and room_id = {1}", tournamentId, (int)room);
            return str.ExecuteInt() == 1;
        }
    }
}
