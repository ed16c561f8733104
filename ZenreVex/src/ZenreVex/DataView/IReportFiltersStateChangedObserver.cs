using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    /// <summary>Told when the filters a report applies change (the report reloads its data when asked to).</summary>
    public interface IReportFiltersStateChangedObserver
    {
        /// <summary>
        /// Pass false when the filters changed but the data needs no reload.
        /// </summary>
        void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true);
    }
}
