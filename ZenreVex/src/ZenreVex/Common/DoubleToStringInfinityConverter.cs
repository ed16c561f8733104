using System;
using System.Globalization;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Shows a double with infinity as "∞" and "-∞", and reads it back from such text
    /// </summary>
    public class DoubleToStringInfinityConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a double passes through unchanged.
            if (!(value is double d))
                return value;

            if (double.IsPositiveInfinity(d)) return "∞";
            if (double.IsNegativeInfinity(d)) return "-∞";
            // The invariant culture gives "." as separator whatever culture the binding passes.
            return d.ToString(CultureInfo.InvariantCulture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var d = TryParse(value as string);
            // Binding.DoNothing leaves the source value untouched while the text holds no number.
            return d.HasValue ? d.Value : System.Windows.Data.Binding.DoNothing;
        }

        /// <summary>
        /// The number in the text ("," or "." as decimal separator, "∞" and "-∞" for infinity); null when it holds none
        /// </summary>
        public static double? TryParse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            text = text.Trim();
            // "+∞" is also accepted on the way back, though Convert never writes it.
            if (text == "∞" || text == "+∞")
                return double.PositiveInfinity;
            if (text == "-∞")
                return double.NegativeInfinity;

            double result;
            // The comma is swapped for a dot before parsing, so "1,5" reads as 1.5.
            return double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result)
                ? result
                : null;
        }
    }
}
