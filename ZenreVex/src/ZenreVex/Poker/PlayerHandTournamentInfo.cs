/*
 * Holds one player's tournament outcome for a hand; FromParsedData turns each missing parsed value
 * into false or zero.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Poker
{
	public class PlayerHandTournamentInfo
	{
		public bool DidRebuy { get; set; }
		public bool DidDoubleRebuy { get; set; }
		public double RebuyAmount { get; set; }

		public bool LeftTournament { get; set; }
		public int Place { get; set; }
		public double Prize { get; set; }
		public double Bounty { get; set; }


		/// <summary>
		/// DidDoubleRebuy counts only when DidRebuy is true, so DidRebuy false with DidDoubleRebuy
		/// true gives 0.
		/// </summary>
		public int RebuysCount => DidRebuy ? (DidDoubleRebuy ? 2 : 1) : 0;


		public static PlayerHandTournamentInfo FromParsedData(PlayerTournamentInfoParseData data)
		{
			return new PlayerHandTournamentInfo
			{
				DidRebuy = data.DidRebuy ?? false,
				DidDoubleRebuy = data.DidDoubleRebuy ?? false,
				RebuyAmount = data.RebuyAmount ?? 0,
				LeftTournament = data.LeftTournament ?? false,
				Place = data.Place ?? 0,
				Prize = data.Prize ?? 0,
				Bounty = data.Bounty ?? 0,
			};
		}
	}
}
