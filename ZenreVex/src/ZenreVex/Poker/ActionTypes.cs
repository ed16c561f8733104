namespace ZenreVex.Poker
{
    /// <summary>
    /// Numeric values follow member order with Fold as 0, so inserting a member shifts the ones
    /// after it.
    /// </summary>
    public enum ActionTypes
    {
        Fold,
        Call,
        Raise,
        Check,
        Bet,
        Undefined,
        /// <summary>A preflop entry the hand view leaves out of the preflop actions (HandView.CreateActionsOnStreet); no parser makes one yet.</summary>
        Hu
    }
}
