using System;
using System.Collections.Generic;
using System.Text;

namespace Common
{
    /// <summary>Helpers for reading texts such as hand histories: characters, strokes, markers.</summary>
    public static class TextReadingExtensions
    {
        public static bool IsDigit(this char c)
        {
            return c >= '0' && c <= '9';
        }

        public static bool IsNonZeroDigit(this char c)
        {
            return c >= '1' && c <= '9';
        }

        public static bool IsPointOrComma(this char c)
        {
            return c == '.' || c == ',';
        }

        public static bool IsDigitPointOrComma(this char c)
        {
            return c.IsDigit() || c.IsPointOrComma();
        }

        /// <summary>Whether the character is a currency sign: $, €, £ or ¥.</summary>
        public static bool IsCurrencyChar(this char c)
        {
            return c == '$' || c == '€' || c == '£' || c == '¥';
        }

        /// <summary>The non-empty lines of the text.</summary>
        public static List<string> GetStrokes(this StringBuilder value)
        {
            return value.ToString().GetStrokes();
        }

        /// <summary>The text without any occurrence of <paramref name="part"/>.</summary>
        public static string Remove(this string value, string part)
        {
            return value.Replace(part, string.Empty);
        }
    }
}
