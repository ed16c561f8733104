/*
 * Records one draggable item's current and starting rectangles and indexes, and derives its center
 * and a margin that shifts it away from its start.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ChromeSlot
    {
        public Rect Bounds;
        public Rect InitialBounds;
        public int InitialIndex;
        public int CurrentIndex;
        public bool IsDragInitiatorSlot;
        public FrameworkElement Item;

        public Point BoundsCenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new Point(Bounds.X + Bounds.Width / 2.0, Bounds.Y + Bounds.Height / 2.0);
        }

        /// <summary>
        /// Opposite left/right and top/bottom values shift the item without resizing it: X 130 from
        /// a start of 100 gives Left 30, Right -30.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Thickness GetMarginFromInitialBounds() => new Thickness(Bounds.X - InitialBounds.X, Bounds.Y - InitialBounds.Y, -(Bounds.X - InitialBounds.X), -(Bounds.Y - InitialBounds.Y));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChromeSlot()
        {
        }
    }
}
