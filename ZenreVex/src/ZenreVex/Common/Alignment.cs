namespace ZenreVex.Common
{
    /// <summary>The nine places of the alignment dialog where a cell's content may stand.</summary>
    public enum Alignment
    {
        /// <summary>
        /// Three rows of three, top row first, left to right within a row.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterCenter,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
