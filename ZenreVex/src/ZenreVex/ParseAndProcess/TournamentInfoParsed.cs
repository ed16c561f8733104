using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Tournament data as a parser reads it from a hand history: null where the history does not say.
    /// HandTournamentInfo.FromParsedData gives the hand's tournament info from it.
    /// </summary>
    public class TournamentInfoParsed
    {
        public long? TournamentId;
        /// <summary>
        /// A null BuyIn or Rake counts as 0 in BuyInWithRake: BuyIn 10 with Rake null gives 10.
        /// </summary>
        public double? BuyIn;
        public double? Rake;
        public double? Bounty;
        /// <summary>
        /// Set independently of Bounty.
        /// </summary>
        public bool HasBounty;
        public bool IsFreeroll;
        public Currencies? Currency;
        public TournamentSpeedTypes? SpeedType;
        public bool? IsDoubleOrNothing;
        public bool? IsShootout;
        public bool? IsSpinNGo;
        public string UniqueTournamentName;
        public SpecialTournamentInfo SpecialTournamentInfo;

        /// <summary>
        /// BuyIn + Rake
        /// </summary>
        public double BuyInWithRake => (BuyIn ?? 0) + (Rake ?? 0);
    }
}
