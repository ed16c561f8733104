using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace Common
{
    public static class StringExtensions
    {
        /// <summary>The format filled with the arguments, in the invariant culture (queries, file names).</summary>
        public static string F(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>Each word starting with a capital letter ("top pair" gives "Top Pair").</summary>
        public static string ToTitleCase(this string value)
        {
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value);
        }

        /// <summary>The text cut to the length given, ending with "..." when it was longer.</summary>
        public static string CutOverflow(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength) return value;
            return value.Substring(0, Math.Max(0, maxLength - 3)) + "...";
        }

        /// <summary>The string with its first occurrence of the old text replaced.</summary>
        public static string ReplaceFirst(this string value, string oldValue, string newValue)
        {
            var index = value.IndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index) + newValue + value.Substring(index + oldValue.Length);
        }

        /// <summary>The string without its last characters.</summary>
        public static string RemoveLast(this string value, int count)
        {
            return value.Substring(0, Math.Max(0, value.Length - count));
        }

        /// <summary>The color's brush made the given opacity (0 to 1).</summary>
        public static SolidColorBrush ToBrush(this string color, double opacity)
        {
            var brush = new SolidColorBrush(color.ToBrush().Color) { Opacity = opacity };
            brush.Freeze();
            return brush;
        }

        /// <summary>The frozen brush of a colour written as "#rrggbb", "#aarrggbb" or a colour name (from <see cref="BrushCache.Default"/>).</summary>
        public static SolidColorBrush ToBrush(this string color)
        {
            return BrushCache.Default.GetBrush(color);
        }

        /// <summary>The text without its last character ("" stays "").</summary>
        public static string CutLastChar(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : value.Substring(0, value.Length - 1);
        }

        public static int ToInt(this string value)
        {
            return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>A database or parsed value as an int (numbers of any type, or their text).</summary>
        public static int ToInt(this object value)
        {
            if (value is string text) return text.ToInt();
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The text after the first occurrence of <paramref name="marker"/>; "" when it does not occur.</summary>
        public static string FromFirstToEnd(this string value, string marker)
        {
            var index = value.IndexOf(marker, StringComparison.Ordinal);
            return index < 0 ? string.Empty : value.Substring(index + marker.Length);
        }

        /// <summary>The text after the last occurrence of <paramref name="marker"/>; "" when it does not occur.</summary>
        public static string FromLastToEnd(this string value, string marker)
        {
            var index = value.LastIndexOf(marker, StringComparison.Ordinal);
            return index < 0 ? string.Empty : value.Substring(index + marker.Length);
        }

        /// <summary>The text without its first line.</summary>
        public static string RemoveFirstStroke(this string value)
        {
            var index = value.IndexOf('\n');
            return index < 0 ? string.Empty : value.Substring(index + 1);
        }

        /// <summary>Whether the text ends with a digit (a table name numbered at its end).</summary>
        public static bool EndsWithInteger(this string value)
        {
            return !string.IsNullOrEmpty(value) && char.IsDigit(value[value.Length - 1]);
        }

        /// <summary>Black or white, whichever reads better on the colour given (by its brightness).</summary>
        public static SolidColorBrush ToContrastBrush(this string color)
        {
            var c = color.ToBrush().Color;
            var brightness = (0.299 * c.R + 0.587 * c.G + 0.114 * c.B) / 255;
            return brightness > 0.5 ? Brushes.Black : Brushes.White;
        }

        /// <summary>The text between the first <paramref name="first"/> (searched from startIndex) and the next
        /// <paramref name="next"/> after it (to the end when there is no next); null when first does not occur.</summary>
        public static string BetweenFirstAndNext(this string value, string first, string next, int startIndex = 0)
        {
            var start = value.IndexOf(first, Math.Max(0, startIndex), StringComparison.Ordinal);
            if (start < 0) return null;
            start += first.Length;
            var end = value.IndexOf(next, start, StringComparison.Ordinal);
            return end < 0 ? value.Substring(start) : value.Substring(start, end - start);
        }

        public static string RemoveChar(this string value, char c)
        {
            return value.Replace(c.ToString(), string.Empty);
        }

        public static string RemoveSpaces(this string value)
        {
            return new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        public static int CountOf(this string value, char c)
        {
            return value.Count(x => x == c);
        }

        /// <summary>The text without a leading byte order mark.</summary>
        public static string RemoveBOM(this string value)
        {
            return !string.IsNullOrEmpty(value) && value[0] == '\uFEFF' ? value.Substring(1) : value;
        }

        /// <summary>The non-empty lines of the text.</summary>
        public static List<string> GetStrokes(this string value)
        {
            return value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>The XML fragment wrapped in one root element, so that it parses as a document.</summary>
        public static string PackIntoRootNode(this string xml)
        {
            return "<root>" + xml + "</root>";
        }

        /// <summary>The XML fragment wrapped in an element of the name (iPoker's general part of a game).</summary>
        public static string PackIntoXmlNode(this string xml, string nodeName)
        {
            return "<" + nodeName + ">" + xml + "</" + nodeName + ">";
        }
    }
}
