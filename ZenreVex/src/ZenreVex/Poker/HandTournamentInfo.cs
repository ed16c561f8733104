/*
 * Holds a hand's tournament settings, built from parsed data by FromParsedData, which fills
 * missing values with defaults. BuyInWithRake, BuyInWithoutBounty and HasBounty are recomputed
 * from the stored fields on each read.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Poker
{
	public class HandTournamentInfo
	{
		public long TournamentId { get; set; }

		public double BuyIn { get; set; }
		public double Rake { get; set; }

		/// <summary>
		/// Null means no bounty; with BuyIn 10 and Bounty 2, BuyInWithoutBounty is 8, and with null
		/// it stays 10.
		/// </summary>
		public double? Bounty { get; set; }


		/// <summary>
		/// BuyIn + Rake
		/// </summary>
		public double BuyInWithRake => BuyIn + Rake;


		/// <summary>
		/// BuyIn - Bounty
		/// </summary>
		public double BuyInWithoutBounty => Bounty == null ? BuyIn : BuyIn - Bounty.Value;


		public TournamentSpeedTypes SpeedType { get; set; }


		public int TableSize { get; set; }


		public Currencies Currency { get; set; }


		public bool HasBounty => Bounty.HasValue;


		public SpecialTournamentInfo SpecialTournamentInfo { get; set; }


		public bool IsDoubleOrNothing { get; set; }


		public bool IsShootout { get; set; }


		public string UniqueTournamentName { get; set; }


		/// <summary>
		/// Missing values become 0 for id, buy-in and rake, Normal speed, a table size of 10 and
		/// Dollar; Bounty, SpecialTournamentInfo and UniqueTournamentName pass through and may stay
		/// null.
		/// </summary>
		public static HandTournamentInfo FromParsedData(TournamentInfoParsed data, int? tableSize)
		{
			return new HandTournamentInfo()
			{
				TournamentId = data.TournamentId ?? 0,
				BuyIn = data.BuyIn ?? 0,
				Rake = data.Rake ?? 0,
				Bounty = data.Bounty,
				SpeedType = data.SpeedType ?? TournamentSpeedTypes.Normal,
				TableSize = tableSize ?? 10,
				Currency = data.Currency ?? Currencies.Dollar,
				SpecialTournamentInfo = data.SpecialTournamentInfo,
				IsDoubleOrNothing = data.IsDoubleOrNothing ?? false,
				IsShootout = data.IsShootout ?? false,
				UniqueTournamentName = data.UniqueTournamentName,
			};
		}
	}
}
