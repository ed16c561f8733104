using System.Windows;

namespace Common
{
    public static class PointExtensions
    {
        /// <summary>The point moved by the other point's X and Y (a HUD item's move plus the shift that keeps it visible).</summary>
        public static Point Shift(this Point point, Point delta)
        {
            return new Point(point.X + delta.X, point.Y + delta.Y);
        }
    }
}
