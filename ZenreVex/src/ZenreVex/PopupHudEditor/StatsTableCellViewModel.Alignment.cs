/*
 * Maps six on/off flags onto the content's IHasAlignment, three per axis: a getter tests one axis
 * against one value, and a setter turned on changes only that axis and keeps the other.
 */
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        // The content's alignment, one line each: setting a line on aligns the content so (undoable, through SetAlignment);
        // setting it off changes nothing, the line set on beside it decides. A content without alignment reads all off.
        public bool IsVLeftAlignment { get => IsHorizontally(HorizontalAlignment.Left); set => AlignHorizontally(value, HorizontalAlignment.Left); }
        public bool IsVCenterAlignment { get => IsHorizontally(HorizontalAlignment.Center); set => AlignHorizontally(value, HorizontalAlignment.Center); }
        public bool IsVRightAlignment { get => IsHorizontally(HorizontalAlignment.Right); set => AlignHorizontally(value, HorizontalAlignment.Right); }

        public bool IsHTopAlignment { get => IsVertically(VerticalAlignment.Top); set => AlignVertically(value, VerticalAlignment.Top); }
        public bool IsHCenterAlignment { get => IsVertically(VerticalAlignment.Center); set => AlignVertically(value, VerticalAlignment.Center); }
        public bool IsHBottomAlignment { get => IsVertically(VerticalAlignment.Bottom); set => AlignVertically(value, VerticalAlignment.Bottom); }

        private bool IsHorizontally(HorizontalAlignment alignment) => Content is IHasAlignment a && a.HorizontalAlignment == alignment;

        private bool IsVertically(VerticalAlignment alignment) => Content is IHasAlignment a && a.VerticalAlignment == alignment;

        /// <summary>
        /// Setting a flag off is ignored, so switching from Left to Center needs Center set on, not
        /// Left set off.
        /// </summary>
        private void AlignHorizontally(bool on, HorizontalAlignment alignment)
        {
            // Equal values are skipped, so no SetAlignment call is made; for example, setting
            // Right on while already Right does nothing.
            if (on && Content is IHasAlignment a && a.HorizontalAlignment != alignment)
                SetAlignment(alignment, a.VerticalAlignment);
        }

        private void AlignVertically(bool on, VerticalAlignment alignment)
        {
            // The horizontal value passes through unchanged: with Left and Top, setting Bottom on
            // gives SetAlignment(Left, Bottom).
            if (on && Content is IHasAlignment a && a.VerticalAlignment != alignment)
                SetAlignment(a.HorizontalAlignment, alignment);
        }
    }
}
