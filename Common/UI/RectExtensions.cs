using System;
using System.Windows;

namespace Common
{
    /// <summary>Helpers of rectangles: rounding, comparing and shrinking them.</summary>
    public static class RectExtensions
    {
        /// <summary>The rectangle with its place and size rounded to whole pixels (an empty one stays empty).</summary>
        public static Rect Rounded(this Rect rect)
        {
            if (rect.IsEmpty)
                return rect;

            return new Rect(Math.Round(rect.X, MidpointRounding.AwayFromZero), Math.Round(rect.Y, MidpointRounding.AwayFromZero),
                Math.Round(rect.Width, MidpointRounding.AwayFromZero), Math.Round(rect.Height, MidpointRounding.AwayFromZero));
        }

        /// <summary>Whether the rectangle is the default one (nothing set: 0, 0, 0, 0).</summary>
        public static bool IsDefault(this Rect rect)
        {
            return rect.Equals(default(Rect));
        }

        /// <summary>Whether the rectangle lies wholly within the other one.</summary>
        public static bool IsCoveredBy(this Rect rect, Rect other)
        {
            return other.Contains(rect);
        }

        /// <summary>The rectangle shrunk by the margin on each side (not below a zero size).</summary>
        public static Rect SubsctractMargin(this Rect rect, double margin)
        {
            return new Rect(rect.X + margin, rect.Y + margin, Math.Max(0, rect.Width - 2 * margin), Math.Max(0, rect.Height - 2 * margin));
        }

        /// <summary>The rectangle with its top edge moved up by the value (down for a negative one), the bottom kept.</summary>
        public static Rect ExtentTop(this Rect rect, double value)
        {
            return new Rect(rect.X, rect.Y - value, rect.Width, Math.Max(0, rect.Height + value));
        }
    }
}
