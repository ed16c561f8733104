using System;
using System.Globalization;

namespace Common
{
    public static class DateTimeHelper
    {
        /// <summary>The text form of dates kept in the database and the settings.</summary>
        public const string Format_yyyy_mm_dd_H_mm_ss = "yyyy-MM-dd H:mm:ss";

        /// <summary>PostgreSQL's to_char pattern that writes a timestamp in <see cref="Format_yyyy_mm_dd_H_mm_ss"/>.</summary>
        public const string SelectPgFormat = "YYYY-MM-DD FMHH24:MI:SS";

        /// <summary>A date written in <see cref="Format_yyyy_mm_dd_H_mm_ss"/>.</summary>
        public static DateTime Parse(string value)
        {
            return DateTime.ParseExact(value.Trim(), Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture);
        }

        public static DateTime Min(DateTime a, DateTime b)
        {
            return a <= b ? a : b;
        }

        public static DateTime Max(DateTime a, DateTime b)
        {
            return a >= b ? a : b;
        }
    }
}
