using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>Where the content stands across its cell (the horizontal alignment's Left, Center, Right).</summary>
    public enum EAlignmentVertical
    {
        /// <summary>
        /// NewVertical fills it from HorizontalAlignment.
        /// </summary>
        Left,
        Center,
        Right
    }

    /// <summary>Where the content stands down its cell (the vertical alignment's Top, Center, Bottom).</summary>
    public enum EAlignmentHorizontal
    {
        /// <summary>
        /// NewHorizontal fills it from VerticalAlignment.
        /// </summary>
        Top,
        Center,
        Bottom
    }

    public partial class AlignmentDialogChangedEventArgs
    {
        /// <summary>The new alignment across the cell, as the stats table sets its cells' alignment lines (Stretch counts as Center).</summary>
        public EAlignmentVertical NewVertical =>
            HorizontalAlignment == HorizontalAlignment.Left ? EAlignmentVertical.Left
            : HorizontalAlignment == HorizontalAlignment.Right ? EAlignmentVertical.Right
            : EAlignmentVertical.Center;

        /// <summary>The new alignment down the cell (Stretch counts as Center).</summary>
        public EAlignmentHorizontal NewHorizontal =>
            VerticalAlignment == VerticalAlignment.Top ? EAlignmentHorizontal.Top
            : VerticalAlignment == VerticalAlignment.Bottom ? EAlignmentHorizontal.Bottom
            : EAlignmentHorizontal.Center;
    }
}
