/*
 * Maps a boolean binding value to WPF visibility: true shows the element, and false hides it while
 * keeping its layout space.
 */
using System;
using System.Globalization;
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class BoolToHiddenConverter : MarkupConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value makes this cast throw.
            return (bool)value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }
    }
}
