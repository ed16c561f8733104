namespace ZenreVex.Common
{
    /// <summary>
    /// The way a CollapsableHeaderedPanel folds its content
    /// </summary>
    public enum CollapsingDirections
    {
        /// <summary>
        /// There are only two directions, and RightToLeft, value zero, is the enum's default.
        /// </summary>
        RightToLeft,
        LeftToRight
    }
}
