/*
 * Fluent helpers that set a Border's brush, thickness or padding and return the same instance, so
 * calls can be chained.
 */
using Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Расширения для Border
    /// </summary>
    public static class BorderExtensions
    {
        public static Border WithBorderOptions(this Border border, BorderOptions borderOptions)
        {
            // The brush comes from the options through ToBrush, and the thickness is copied as it
            // is.
            border.BorderBrush = borderOptions.Brush.ToBrush();
            border.BorderThickness = borderOptions.BorderThickness;
            return border;
        }

        /// <summary>
        /// Generic over T, so a chained call keeps the caller's derived Border type instead of
        /// narrowing it to Border.
        /// </summary>
        public static T WithPadding<T>(this T border, double padding) where T : Border
        {
            border.Padding = new Thickness(padding);
            return border;
        }

        public static T WithPadding<T>(this T border, double left, double top, double right, double bottom) where T : Border
        {
            border.Padding = new Thickness(left,top, right, bottom);
            return border;
        }
    }


}
