namespace ZenreVex.DataView
{
    /// <summary>The report filter applied now and the file it was opened from (null when it has none).</summary>
    public interface IActiveReportFilterProvider
    {
        /// <summary>
        /// Callers such as the last tournaments report treat a null filter as one that hits every
        /// tournament.
        /// </summary>
        ReportFilter ActiveFilter { get; }

        string ActiveFilterFilePath { get; }
    }
}
