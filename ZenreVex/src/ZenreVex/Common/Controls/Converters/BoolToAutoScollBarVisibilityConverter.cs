/*
 * Maps a boolean to scroll bar visibility. True gives Auto and false gives Disabled, so the
 * content cannot scroll at all.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common.Controls.Converters
{
    public class BoolToAutoScollBarVisibilityConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled;
        }
    }
}
