namespace JalriVo
{
    /// <summary>
    /// Type of a player's action as the live client reports it
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Blinds and straddles are not actions; PlayerSeatInfoLive flags them instead.
        /// </summary>
        Fold,
        Call,
        Bet,
        Check,
        Raise,
    }
}
