namespace ZenreVex.DataView
{
    public abstract partial class ReportViewModel
    {
        /// <summary>A report with its date range dialog: an applied range is kept in the config for the report's type and updates the report.</summary>
        protected ReportViewModel()
        {
            DateRangeDialog = new ReportDateRangeViewModel();
            // Every applied range goes through UpdateDateRange, which saves it and rebuilds the
            // report.
            DateRangeDialog.DateRangeChanged += UpdateDateRange;
        }
    }
}
