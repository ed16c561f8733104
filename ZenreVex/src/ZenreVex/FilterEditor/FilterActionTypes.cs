namespace ZenreVex.FilterEditor
{
    /// <summary>An action a filter's action row can hold: who acts (the player or a villain) and how.</summary>
    public enum FilterActionTypes
    {
        /// <summary>
        /// Values run 0 to 4 for the player and 5 to 9 for a villain, in the same order.
        /// </summary>
        PlayerBets,
        PlayerCalls,
        PlayerRaises,
        PlayerFolds,
        PlayerChecks,
        VillainBets,
        VillainCalls,
        VillainRaises,
        VillainFolds,
        VillainChecks
    }
}
