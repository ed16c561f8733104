/*
 * Reads the Color of a solid brush, and returns a clone of any brush with a new opacity so that
 * the original brush stays unchanged.
 */
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    public static class BrushExtensions
    {
        public static Color ConvertToColor(this Brush brush)
        {
            return brush.Cast<SolidColorBrush>().Color;
        }

        public static Brush Opacity(this Brush brush, double opacity)
        {
            var newBrush = brush.Clone();
            newBrush.Opacity = opacity;
            return newBrush;
        }
    }
}
