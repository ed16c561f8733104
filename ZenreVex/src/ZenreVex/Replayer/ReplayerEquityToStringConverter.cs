/*
 * Formats a double equity as a whole-number percentage string and passes null through.
 */
using Common;
using System;

namespace ZenreVex.Replayer
{
    public class ReplayerEquityToStringConverter : MarkupConverter
    {
        #region Converter

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // Math.Round defaults to banker's rounding, so 12.5 gives "12%" and 13.5 gives "14%";
            // a non-double value fails the cast.
            return Math.Round((double)value, 0) + "%";
        }

        #endregion
    }
}
