using System;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>The date range box of the reports: specific dates typed in, the range they select, their check.</summary>
    public class ReportDateRangeViewModelTests
    {
        [Fact]
        public void SpecificDatesSelectTheirWholeLastDayAndComeBackInTheModel()
        {
            var vm = new ReportDateRangeViewModel();
            // The model gives the dates of the first and the last day selected.
            vm.SetModel(new ReportDateRange
            {
                IsSpecificDatesSelected = true,
                DateStarts = new DateTime(2026, 3, 1),
                DateEnds = new DateTime(2026, 3, 5)
            });

            Assert.Equal(new DateTime(2026, 3, 1), vm.SelectedDateStart);
            // The selected end is the day after the last day, so 5 March is selected in full.
            Assert.Equal(new DateTime(2026, 3, 6), vm.SelectedDateEnd);

            var model = vm.GetModel();
            // The range is 1 March 00:00 to before 6 March 00:00. So 23:00 on 5 March hits, while
            // 01:00 on 6 March and 23:00 on 28 February do not.
            Assert.True(model.Hits(new DateTime(2026, 3, 5, 23, 0, 0)));
            Assert.False(model.Hits(new DateTime(2026, 3, 6, 1, 0, 0)));
            Assert.False(model.Hits(new DateTime(2026, 2, 28, 23, 0, 0)));
        }

        [Fact]
        public void ADateNotInTheBoxFormatIsReported()
        {
            var vm = new ReportDateRangeViewModel();
            vm.SetModel(new ReportDateRange { AllTime = true, DateEnds = new DateTime(2026, 3, 5) });

            // Before any edit, the date box reports no error.
            Assert.Null(vm["DateStarts"]);
            // An ISO date is not the box's format. The last test shows "01.03.2026" accepted.
            vm.DateStarts = "2026-03-01";
            Assert.Equal("Incorrect format", vm["DateStarts"]);
        }

        // A fresh install: a report never given a range takes all time, and its box shows today's date as the end and
        // the month before as the start (it threw on a range whose end was no date).
        [Fact]
        public void ARangeNeverAppliedShowsTheMonthToToday()
        {
            // This is a range from a ConfigReports that nothing has set.
            var range = new ConfigReports().GetDateRange(ReportTypes.Results, false);
            var vm = new ReportDateRangeViewModel();
            vm.SetModel(range);

            Assert.True(vm.AllTime);
            // These expectations follow DateTime.Today, so a run crossing midnight can see them
            // differ.
            Assert.Equal(DateTime.Today.ToString(ReportDateRangeViewModel.DateFormat), vm.DateEnds);
            Assert.Equal(DateTime.Today.AddMonths(-1).ToString(ReportDateRangeViewModel.DateFormat), vm.DateStarts);
        }

        // The box follows what is chosen in it: a date typed in selects the specific dates, whose range it shows.
        [Fact]
        public void ADateTypedInSelectsTheSpecificDates()
        {
            var vm = new ReportDateRangeViewModel();
            vm.SetModel(new ConfigReports().GetDateRange(ReportTypes.Results, false));

            // Typing a date switches the selection away from all time.
            vm.DateStarts = "01.03.2026";
            vm.DateEnds = "05.03.2026";

            Assert.True(vm.IsSpecificDatesSelected);
            Assert.Equal(new DateTime(2026, 3, 1), vm.SelectedDateStart);
            // The end shown is again the day after the last date typed.
            Assert.Equal(new DateTime(2026, 3, 6), vm.SelectedDateEnd);
        }
    }
}
