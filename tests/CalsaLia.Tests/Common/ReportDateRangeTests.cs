/*
 * Checks how the report date range tests single dates and intervals against its bounds, how the
 * current-week range starts, how the week-start helper works, and how a range with nothing
 * selected behaves.
 */
using System;
using Common;
using Xunit;
using ZenreVex.DataView;

namespace CalsaLia.Tests.Common
{
    public class ReportDateRangeTests
    {
        [Fact]
        public void SpecificDatesEndingAtMidnightTakeInTheWholeLastDay()
        {
            // The end date is given at midnight, yet a time late on that day still hits. A minute
            // past the next midnight does not, and neither does a minute before the start day.
            var range = new ReportDateRange
            {
                IsSpecificDatesSelected = true,
                DateStarts = new DateTime(2021, 3, 1),
                DateEnds = new DateTime(2021, 3, 5)
            };

            Assert.True(range.Hits(new DateTime(2021, 3, 1)));
            Assert.True(range.Hits(new DateTime(2021, 3, 5, 23, 0, 0)));
            Assert.False(range.Hits(new DateTime(2021, 2, 28, 23, 59, 0)));
            Assert.False(range.Hits(new DateTime(2021, 3, 6, 0, 1, 0)));
            // An interval that overlaps only the first days of the range intersects it. One that
            // ends before the range starts does not.
            Assert.True(range.Intersects(new DateTime(2021, 2, 20), new DateTime(2021, 3, 2)));
            Assert.False(range.Intersects(new DateTime(2021, 2, 20), new DateTime(2021, 2, 25)));
        }

        // A session that begins before the range and ends after it was played in the range.
        [Fact]
        public void AnIntervalAroundTheWholeRangeIntersectsIt()
        {
            var range = new ReportDateRange
            {
                IsSpecificDatesSelected = true,
                DateStarts = new DateTime(2021, 3, 1),
                DateEnds = new DateTime(2021, 3, 5)
            };

            Assert.True(range.Intersects(new DateTime(2021, 2, 28), new DateTime(2021, 3, 7)));
        }

        [Fact]
        public void ThisWeekBeginsOnMonday()
        {
            // The current-week range starts at midnight on a Monday, less than seven days before
            // now.
            var range = new ReportDateRange { ThisWeek = true }.GetDateRange();

            Assert.Equal(DayOfWeek.Monday, range.StartDate.DayOfWeek);
            Assert.Equal(TimeSpan.Zero, range.StartDate.TimeOfDay);
            Assert.True(DateTime.Now - range.StartDate < TimeSpan.FromDays(7));
        }

        [Fact]
        public void StartOfWeekOfASundayIsTheMondayBefore()
        {
            // A Sunday evening maps to midnight of the Monday six days before. A time one second
            // into a Monday maps back to that Monday's midnight.
            Assert.Equal(new DateTime(2021, 3, 1), new DateTime(2021, 3, 7, 18, 30, 0).StartOfWeek(DayOfWeek.Monday));
            Assert.Equal(new DateTime(2021, 3, 1), new DateTime(2021, 3, 1, 0, 0, 1).StartOfWeek(DayOfWeek.Monday));
        }

        [Fact]
        public void NothingSelectedHitsEveryDate()
        {
            // A default range with no option set accepts even a very old date.
            Assert.True(new ReportDateRange().Hits(new DateTime(1990, 1, 1)));
        }
    }
}
