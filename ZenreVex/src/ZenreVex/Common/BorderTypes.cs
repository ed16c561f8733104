namespace ZenreVex.Common
{
    /// <summary>
    /// Which edges of a cell or of a table a border is drawn on
    /// </summary>
    public enum BorderTypes
    {
        /// <summary>
        /// Enum.GetValues lists these in this order for AvailableBorderTypes.
        /// </summary>
        Outer,
        Inner,
        All,
        NoBoder,
        LeftOnly,
        TopOnly,
        RightOnly,
        BottomOnly
    }
}
