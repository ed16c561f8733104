using Dic = System.Collections.Generic.Dictionary<string, ZenreVex.DataView.Reports.ReportFilterFileInfo>;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileInfoRepository
	{
		/// <summary>The report filters' files, read and written through <paramref name="reportFilterSaveLoad"/>.</summary>
		public ReportFilterFileInfoRepository(IReportFilterSaveLoad reportFilterSaveLoad)
		{
			this.reportFilterSaveLoad = reportFilterSaveLoad;
			// FileInfos and syncRoot are created here. Get and Save go straight to
			// reportFilterSaveLoad.
			FileInfos = new Dic();
			syncRoot = new object();
		}
	}
}
