namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileInfoViewModel
	{
		/// <summary>A saved report filter in the last filters list, shown by its file's name.</summary>
		public ReportFilterFileInfoViewModel(ReportFilterFileInfo model)
		{
			// The fields are set through OnModelChanged, the same way a later rename sets them.
			OnModelChanged(model);
		}
	}
}
