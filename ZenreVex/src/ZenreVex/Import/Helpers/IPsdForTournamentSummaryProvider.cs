/*
 * Returns PlayerStatisticsData for one player, identified by nickname, room and tournament id.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Import.Helpers
{
    public interface IPsdForTournamentSummaryProvider
    {
        PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId);
    }
}
