namespace JalriVo
{
    /// <summary>
    /// Street of a hand as the live client reports it
    /// </summary>
    public enum Street
    {
        /// <summary>
        /// LiveHandActions.Verify relies on this order: each deal must be the street right after
        /// the previous one.
        /// </summary>
        Preflop,
        Flop,
        Turn,
        River,
    }
}
