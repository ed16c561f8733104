namespace JalriVo.LiveActions
{
    /// <summary>
    /// A player shows his hole cards
    /// </summary>
    public class ShowedCardsLive : ILiveAction
    {
        /// <summary>
        /// Must be the seat of a player in StartHandLive.Seats, or Verify throws.
        /// </summary>
        public int SeatNmb;

        /// <summary>
        /// Hole cards, e.g. "AhKd"
        /// </summary>
        public string PoketCards;
    }
}
