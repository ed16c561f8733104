/*
 * Converts between date strings, DateTime values, a compact ushort day code and short display
 * texts. ToDateHash packs a date into year offset times 1000 plus day of year, IncrementDays adds
 * days within that code, and ToDateTime unpacks it again. ToDate yields DateTime.MinValue when
 * neither format matches, and GetDaysString returns null for exactly that value.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public static class DateExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDate(this string dateStr)
        {
            DateTime date;
            // Tries the full date-and-time form first and falls back to the date-only form; if
            // both fail, date stays at DateTime.MinValue.
            if (!DateTime.TryParseExact(dateStr, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out date))
            {
                DateTime.TryParseExact(dateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out date);
            }

            return date;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToShortDateBy1Year(this DateTime date)
        {
            // Dates at least 365 days old show the culture's short date with the year; newer ones
            // show only day/month, so day 7 of month 3 gives "7/3".
            return (DateTime.Now - date).TotalDays >= 365
                ? date.ToShortDateString() 
                : $"{date.Day}/{date.Month}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort ToDateHash(this DateTime datetime)
        {
            // A Year of 2015 with DayOfYear 60 gives 5 * 1000 + 60 = 5060; since the day part
            // stays below 1000, comparing codes compares days.
            return (ushort)((datetime.Year - 2010) * 1000 + datetime.DayOfYear);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort IncrementDays(this ushort date, ushort daysToincrement)
        {
            int days, year;
            // Splits the code into day of year and year offset, so 5360 gives day 360 and year 5.
            days = date % 1000;
            year = date / 1000;

            days += daysToincrement;

            // Only one rollover is done and every year counts as 365 days: 5360 plus 10 gives day
            // 370, so the result is 6005.
            if (days > 365)
            {
                days -= 365;
                year++;
            }

            return (ushort)(year * 1000 + days);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ToDateTime(this ushort date)
        {
            // Reverses ToDateHash: 5060 becomes the first day of year 2015 plus 59 days.
            return new DateTime(date / 1000 + 2010, 1, 1) + new TimeSpan(date % 1000 - 1, 0, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDaysString(this DateTime date)
        {
            // MinValue marks a missing date, as ToDate returns when parsing fails, so null is
            // returned for it.
            if (date != DateTime.MinValue)
            {
                TimeSpan elapsedTime = DateTime.Now - date;
                double totalDaysElapsed = elapsedTime.TotalDays;

                // Thresholds use fractional days: 45.6 days gives "46 d. ago", and from 90 days on
                // the text counts months of 30 days, so 120 days gives "4 m. ago".
                if (totalDaysElapsed < 1)
                    return "today";
                else if (totalDaysElapsed < 2)
                    return "yesterday";
                else if (totalDaysElapsed < 90)
                    return Math.Round(totalDaysElapsed) + " d. ago";
                else
                    return Math.Round(elapsedTime.TotalDays / 30) + " m. ago";
            }
            return null;
        }
    }
}
