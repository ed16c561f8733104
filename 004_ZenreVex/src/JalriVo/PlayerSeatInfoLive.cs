namespace JalriVo
{
    /// <summary>
    /// A seat at the start of a live hand as the live client reports it.
    /// </summary>
    public class PlayerSeatInfoLive
    {
        public int SeatNmb { get; set; }
        public string Nickname { get; set; }
        public double Stacksize { get; set; }

        /// <summary>The pocket cards as text ("AhJc"); null when unknown.</summary>
        public string PocketCards { get; set; }

        public bool IsHero { get; set; }
        public bool IsDealer { get; set; }
        public bool PostedSmallBlind { get; set; }
        public bool PostedBigBlind { get; set; }
        public bool PostedSmallBlindOutOfQueue { get; set; }
        public bool PostedBigBlindOutOfQueue { get; set; }
        public bool PostedStraddle { get; set; }
    }
}
