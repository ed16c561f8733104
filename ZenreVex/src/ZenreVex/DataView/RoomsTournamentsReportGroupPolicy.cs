/*
 * Groups tournament summaries by the room in their tournament info; the summary itself is not
 * read.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class RoomsTournamentsReportGroupPolicy : ITournamentSummaryGroupPolicy
	{
		public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
		{
			return tournamentInfo.Room;
		}
	}
}
