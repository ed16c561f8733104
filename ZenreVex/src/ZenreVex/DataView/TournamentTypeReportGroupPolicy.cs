/*
 * Groups tournament summaries by the type that TournamentType.FromTournamentInfo builds from their
 * tournament info.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class TournamentTypeReportGroupPolicy : ITournamentSummaryGroupPolicy
	{
		public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
		{
			return TournamentType.FromTournamentInfo(tournamentInfo);
		}
	}
}
