/*
 * Formats a fraction as a percentage string by multiplying it by 100, rounding to zero places and
 * appending a percent sign. Null is treated as zero.
 */
using Common;

namespace ZenreVex.Common.Controls.Converters
{
    public class DoubleToPercentsConverter : MarkupConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) value = 0.0;

            return ((double)value * 100).Rounded(0) + @"%";
        }
    }
}
