namespace ZenreVex.DataView
{
    /// <summary>
    /// Units in which amounts are shown (graphs, reports): big blinds, tournament chips, or a currency
    /// </summary>
    public enum AmountUnits
    {
        /// <summary>
        /// BigBlind and Chip have no sign. IsCurrency is true only for USD through RMB.
        /// </summary>
        BigBlind = 0,
        Chip = 1,
        USD = 2,
        EUR = 3,
        GBP = 4,
        RMB = 5,
    }
}
