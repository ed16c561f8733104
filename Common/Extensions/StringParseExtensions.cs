using System.Globalization;
using System.Text;

namespace Common.ExtensionMethods
{
    public static class StringParseExtensions
    {
        /// <summary>The first number written after <paramref name="marker"/> (thousands separators and a currency sign
        /// between are skipped); 0 when the marker or a number after it is missing.</summary>
        public static double ParseDouble(this string text, string marker)
        {
            var index = text.IndexOf(marker, System.StringComparison.Ordinal);
            return index < 0 ? 0 : text.ParseDouble(index + marker.Length, null);
        }

        /// <summary>The first number written from <paramref name="startIndex"/> on, read up to <paramref name="until"/>
        /// when given; 0 when there is none.</summary>
        public static double ParseDouble(this string text, int startIndex, string until)
        {
            var end = until == null ? -1 : text.IndexOf(until, startIndex, System.StringComparison.Ordinal);
            if (end < 0) end = text.Length;
            var i = startIndex;
            while (i < end && !char.IsDigit(text[i])) i++;
            var number = new StringBuilder();
            for (; i < end; i++)
            {
                var c = text[i];
                if (char.IsDigit(c) || c == '.' && number.ToString().IndexOf('.') < 0 && i + 1 < end && char.IsDigit(text[i + 1]))
                    number.Append(c);
                else if (c != ',')
                    break;
            }
            return number.Length == 0 ? 0 : double.Parse(number.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
