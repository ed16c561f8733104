namespace ZenreVex.DataView.Reports
{
    /// <summary>Writes a report filter to its file and reads it back.</summary>
    public interface IReportFilterSaveLoad
    {
        /// <summary>
        /// The repository passes the path to write in the info's FileName.
        /// </summary>
        void Save(ReportFilterFileInfo filter);

        ReportFilterFileInfo Load(string path);
    }
}
