/*
 * Multi-binding converter that shows an element only when every bound value is a true bool, and
 * hides it while keeping its layout space otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace ZenreVex.Common
{
    public class MultiBoolToHiddenConverter : IMultiValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Unset or non-bool values count as false; an empty values array makes All return
            // true, which gives Visible.
            return values.All(x => (x != DependencyProperty.UnsetValue) && x is bool && (bool)x) == true
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
