/*
 * Turns a boolean into a font weight, Bold for true and Normal for false. The value is cast
 * directly, so it must be a bool.
 */
using System;
using System.Globalization;
using System.Windows;
using Common;

namespace ZenreVex.Common.Controls.Converters
{
    public class BoolToBoldConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? FontWeights.Bold : FontWeights.Normal;
        }
    }
}
