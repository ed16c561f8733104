/*
 * Describes a report period as protobuf-serialized flags, counts and dates, and turns it into a
 * concrete DateRange measured from the local clock. GetDateRange checks the flags in a fixed
 * order, and the first one set decides the range. When no flag is set it returns null. Hits and
 * Intersects build on it and treat a null range as matching everything. Equals compares every
 * serialized field.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ReportDateRange : IEquatable<ReportDateRange>
    {
        [ProtoMember(1)]
        public bool AllTime { get; set; }

        [ProtoMember(2)]
        public bool Today { get; set; }

        [ProtoMember(3)]
        public bool Yesterday { get; set; }

        [ProtoMember(4)]
        public bool ThisWeek { get; set; }

        [ProtoMember(5)]
        public bool LastWeek { get; set; }

        [ProtoMember(6)]
        public bool ThisMonth { get; set; }

        [ProtoMember(7)]
        public bool LastMonth { get; set; }

        [ProtoMember(8)]
        public bool ThisYear { get; set; }

        [ProtoMember(9)]
        public bool LastYear { get; set; }

        [ProtoMember(10)]
        public bool IsLastHoursSelected { get; set; }

        [ProtoMember(11)]
        public bool IsLastDaysSelected { get; set; }

        [ProtoMember(12)]
        public bool IsSpecificDatesSelected { get; set; }

        [ProtoMember(13)]
        public int LastHoursCount { get; set; }

        [ProtoMember(14)]
        public int LastDaysCount { get; set; }

        [ProtoMember(15)]
        public DateTime DateStarts { get; set; }

        [ProtoMember(16)]
        public DateTime DateEnds { get; set; }

        public bool Hits(DateTime date)
        {
            // A null range means nothing was selected, so every date counts as a hit.
            return GetDateRange()?.Contains(date) ?? true;
        }

        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            var dateRange = GetDateRange();
            if (dateRange == null) return true;
            // A start inside the range is accepted before DateRange.Intersects is consulted.
            if (dateRange.Contains(dateStart)) return true;
            return dateRange.Intersects(dateStart, dateEnd);
        }


        public DateRange GetDateRange()
        {
            // Now is read once so all bounds from one call share the same instant; repeated calls
            // drift with the clock.
            var now = DateTime.Now;

            // Order sets precedence: with Today and AllTime both set, Today wins, because AllTime
            // is checked last.
            if (Today) return new DateRange(DateTime.Today, now);
            if (Yesterday) return new DateRange(DateTime.Today.AddDays(-1), DateTime.Today);
            if (ThisWeek) return new DateRange(now.StartOfWeek(DayOfWeek.Monday), now);
            // This is the seven days ending now, not the previous calendar week; LastMonth and
            // LastYear likewise end at now.
            if (LastWeek) return new DateRange(now.AddDays(-7), now);
            if (ThisMonth) return new DateRange(new DateTime(now.Year, now.Month, 1), now);
            if (LastMonth) return new DateRange(now.AddMonths(-1), now);
            if (ThisYear) return new DateRange(new DateTime(now.Year, 1, 1), now);
            if (LastYear) return new DateRange(now.AddYears(-1), now);
            // With LastHoursCount 6 at 14:30, the range runs from 08:30 to 14:30.
            if (IsLastHoursSelected) return new DateRange(now.AddHours(-LastHoursCount), now);
            if (IsLastDaysSelected) return new DateRange(now.AddDays(-LastDaysCount), now);
            if (IsSpecificDatesSelected)
            {
                // An end at midnight (hour and minute zero; seconds are not checked) is taken as a
                // date-only pick and moved to the next midnight, so the whole end day is included.
                if (DateEnds.Minute == 0 && DateEnds.Hour == 0)
                {
                    return new DateRange(DateStarts, DateEnds.AddDays(1));
                }
                else
                {
                    return new DateRange(DateStarts, DateEnds);
                }
            }
            if (AllTime) return new DateRange(DateTime.MinValue, DateTime.MaxValue);
            return null;
        }

        public bool Equals(ReportDateRange other)
        {
            // Counts and dates are compared even when their flags are off, so ranges differing
            // only in unused fields are unequal.
            if (AllTime != other.AllTime
                || Today != other.Today
                || Yesterday != other.Yesterday
                || ThisWeek != other.ThisWeek
                || LastWeek != other.LastWeek
                || ThisMonth != other.ThisMonth
                || LastMonth != other.LastMonth
                || ThisYear != other.ThisYear
                || LastYear != other.LastYear
                || IsLastHoursSelected != other.IsLastHoursSelected
                || IsLastDaysSelected != other.IsLastDaysSelected
                || IsSpecificDatesSelected != other.IsSpecificDatesSelected
                || LastHoursCount != other.LastHoursCount
                || LastDaysCount != other.LastDaysCount
                || DateStarts != other.DateStarts
                || DateEnds != other.DateEnds)
                return false;
            return true;
        }
    }
}
