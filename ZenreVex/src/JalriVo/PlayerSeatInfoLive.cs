namespace JalriVo
{
    /// <summary>
    /// A seated player at the start of a hand, as the live client reports it
    /// </summary>
    public class PlayerSeatInfoLive
    {
        public int SeatNmb;
        public string Nickname;
        public double Stacksize;

        /// <summary>
        /// Hole cards if known, e.g. "AhKd"; null otherwise
        /// </summary>
        public string PocketCards;

        /// <summary>
        /// Hero and FindDealer take the first seat flagged, so only one should carry each flag.
        /// </summary>
        public bool IsHero;
        public bool IsDealer;
        public bool PostedSmallBlind;
        public bool PostedBigBlind;
        public bool PostedSmallBlindOutOfQueue;
        public bool PostedBigBlindOutOfQueue;
        public bool PostedStraddle;
    }
}
