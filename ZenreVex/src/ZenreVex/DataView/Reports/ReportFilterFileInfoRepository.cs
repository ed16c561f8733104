/*
 * Passes filter files through to IReportFilterSaveLoad. Save wraps the path and the filter in a
 * new ReportFilterFileInfo, writes it and returns that same object.
 */
using Dic = System.Collections.Generic.Dictionary<string, ZenreVex.DataView.Reports.ReportFilterFileInfo>;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileInfoRepository
	{
		private readonly IReportFilterSaveLoad reportFilterSaveLoad;
		public Dic FileInfos;
		private object syncRoot;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReportFilterFileInfo Get(string path) {
			// Returns the loader's result unchanged; ReportFilterSaveLoad gives null for a missing
			// or unreadable file.
			return reportFilterSaveLoad.Load(path);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReportFilterFileInfo Save(string path, ReportFilter filter)
		{
			ReportFilterFileInfo fi = new ReportFilterFileInfo { Filter = filter, FileName = path };
			reportFilterSaveLoad.Save(fi);
			return fi;
		}
	}
}
