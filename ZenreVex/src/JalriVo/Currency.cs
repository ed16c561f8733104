namespace JalriVo
{
    /// <summary>
    /// Currency of a table as the live client reports it
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// Values are numbered by their order, USD being 0, so reordering changes them.
        /// </summary>
        USD,
        EUR,
        GBP,
        RMB,
        Points,
        Chips,
    }
}
