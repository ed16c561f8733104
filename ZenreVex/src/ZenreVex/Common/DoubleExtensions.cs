/*
 * Rounds and formats doubles for display; every method that produces a string uses the invariant
 * culture, so the decimal separator is a dot.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Common
{
    public static class DoubleExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double RoundAmountInBb(this double value)
        {
            // Values up to and including 10 pass 1 to Rounded, and larger ones pass 0.
            return value <= 10 ? value.Rounded(1) : value.Rounded(0);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double RoundDeviation(this double value)
        {
            return Math.Round(value, 8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringOrInfinityChar(this double value, int? round = 2)
        {
            if (double.IsPositiveInfinity(value)) return "∞";
            if (double.IsNegativeInfinity(value)) return "-∞";
            // A null round prints the full value; the default of 2 rounds first, so 3.14159 prints
            // "3.14".
            return !round.HasValue ? value.ToString(CultureInfo.InvariantCulture) : Math.Round(value, round.Value).ToString(CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringWithComma(this double value)
        {
            // Only exact whole millions get the short form: 3000000 gives "3.00", which is trimmed
            // to "3M", while 1500000 falls through to "1,500,000".
            if (value >= 1000000)
            {
                if ((int)value % 1000000 == 0)
                {
                    var millions = (int)value / 1000000;

                    var result = millions.ToString("N2", CultureInfo.InvariantCulture);
                    if (result.EndsWith(".00") || result.EndsWith(",00"))
                        result = result.Substring(0, result.Length - 3);

                    return result + "M";
                }
            }

            // Other values get thousands separators and two decimals, with a trailing ".00"
            // dropped: 1234.5 stays "1,234.50", and 1234 becomes "1,234".
            var formatted = value.ToString("N2", CultureInfo.InvariantCulture).RemoveSpaces();
            if (formatted.EndsWith(".00") || formatted.EndsWith(",00"))
                return formatted.Substring(0, formatted.Length - 3);
            return formatted;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToInvariantString(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
