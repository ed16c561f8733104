namespace JalriVo.LiveActions
{
    /// <summary>
    /// A player's action
    /// </summary>
    public class ActionLive : ILiveAction
    {
        /// <summary>
        /// Must be the seat of a player in StartHandLive.Seats, or Verify throws.
        /// </summary>
        public int SeatNmb;
        public ActionType? Type;
        public double? Amount;
    }
}
