/*
 * Multi-value converter that turns two bound doubles into a margin, placing an element by its left
 * and top offsets.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ZenreVex.Common
{
    public class XYToMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Example: values 10 and 25 give Thickness(10, 25, 0, 0); each value must be a boxed
            // double, or the cast throws.
            return new Thickness((double) values[0], (double)values[1], 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
