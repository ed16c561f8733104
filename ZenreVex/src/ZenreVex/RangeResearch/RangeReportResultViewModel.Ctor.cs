namespace ZenreVex.RangeResearch
{
    public partial class RangeReportResultViewModel
    {
        /// <summary>
        /// A built range report: a report of one custom filter shows that stat alone, a report with its own popup
        /// shows that popup; it loads when first selected.
        /// </summary>
        public RangeReportResultViewModel(RangeReportResult result)
        {
            Result = result;
            // A missing header or report makes both modes false, so the result shows as an
            // ordinary popup report.
            _isCustomStatMode = result.Header?.Report?.IsCustomFilterReport ?? false;
            _isCustomPopupMode = result.Header?.Report?.IsCustomPopupReport ?? false;
        }
    }
}
