using System;
using System.Windows;

namespace Common
{
    public static class GeometryExtensions
    {
        public static Point Shift(this Point point, double dx, double dy)
        {
            return new Point(point.X + dx, point.Y + dy);
        }

        public static Point Scale(this Point point, double scaleX, double scaleY)
        {
            return new Point(point.X * scaleX, point.Y * scaleY);
        }

        /// <summary>The point moved to the nearest node of a grid with the given step.</summary>
        public static Point Snap(this Point point, double step)
        {
            return new Point(Math.Round(point.X / step) * step, Math.Round(point.Y / step) * step);
        }

        public static Rect Shift(this Rect rect, double dx, double dy)
        {
            return rect.IsEmpty ? rect : new Rect(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
        }

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static Thickness Multiply(this Thickness thickness, double factor)
        {
            return new Thickness(thickness.Left * factor, thickness.Top * factor, thickness.Right * factor, thickness.Bottom * factor);
        }

        /// <summary>The thickness with each side grown by the amount given for it.</summary>
        public static Thickness Shift(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left + left, thickness.Top + top, thickness.Right + right, thickness.Bottom + bottom);
        }

        public static Thickness Shift(this Thickness thickness, Thickness delta)
        {
            return thickness.Shift(delta.Left, delta.Top, delta.Right, delta.Bottom);
        }

        public static bool IsDefault(this Thickness thickness)
        {
            return thickness.Equals(default(Thickness));
        }

        /// <summary>Whether no side is negative.</summary>
        public static bool IsPositive(this Thickness thickness)
        {
            return thickness.Left >= 0 && thickness.Top >= 0 && thickness.Right >= 0 && thickness.Bottom >= 0;
        }

        /// <summary>The thickness with each side divided by the divisor given for it.</summary>
        public static Thickness Divide(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left / left, thickness.Top / top, thickness.Right / right, thickness.Bottom / bottom);
        }

        /// <summary>The point of the rectangle nearest to the given one (the point itself when it lies within).</summary>
        public static Point GetNearestPointTo(this Rect rect, Point point)
        {
            return new Point(Math.Min(Math.Max(point.X, rect.Left), rect.Right), Math.Min(Math.Max(point.Y, rect.Top), rect.Bottom));
        }

        /// <summary>The area both rectangles cover; Rect.Empty when they do not meet.</summary>
        public static Rect GetIntersectionWith(this Rect rect, Rect other)
        {
            return Rect.Intersect(rect, other);
        }

        /// <summary>Whether the rectangles share an area (touching edges do not count).</summary>
        public static bool OverlayedBy(this Rect rect, Rect other)
        {
            return rect.Left < other.Right && other.Left < rect.Right && rect.Top < other.Bottom && other.Top < rect.Bottom;
        }
    }

    public static class ThicknessHelper
    {
        /// <summary>A thickness of 1 on each side asked for and 0 on the others.</summary>
        public static Thickness Create(bool left, bool top, bool right, bool bottom)
        {
            return new Thickness(left ? 1 : 0, top ? 1 : 0, right ? 1 : 0, bottom ? 1 : 0);
        }
    }
}
