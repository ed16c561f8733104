/*
 * Pairs parsed tournament summary data with its database row ID.
 */
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    public class TournamentSummaryDbData
    {
        public int IdInDatabase;
        public TournamentSummaryParseData Data;
    }
}
