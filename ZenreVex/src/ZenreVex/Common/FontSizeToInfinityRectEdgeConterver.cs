/*
 * Converts a font size to that size plus two; the value must be a boxed double or the cast throws.
 */
using Common;
using System;

namespace ZenreVex.Common
{
    public class FontSizeToInfinityRectEdgeConterver : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)value + 2;
        }
    }
}
