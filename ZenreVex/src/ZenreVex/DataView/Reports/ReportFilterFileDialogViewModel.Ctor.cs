using Common;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileDialogViewModel
	{
		/// <summary>
		/// Saving the filter <paramref name="activeFilterProvider"/> applies (to its file, or to a file chosen; only a
		/// filter that keeps some hands out) and loading filter files chosen.
		/// </summary>
		public ReportFilterFileDialogViewModel(IActiveReportFilterProvider activeFilterProvider)
		{
			this.activeFilterProvider = activeFilterProvider;
			// Save and Save As are enabled only while an active filter exists that does not hit
			// all hands.
			SaveFilterCommand = new RelayCommand(SaveFilterCommandAction, CanSaveFilter);
			SaveFilterAsCommand = new RelayCommand(InvokeSaveFilterAsCommand, CanSaveFilterAs);
			LoadFiltersCommand = new RelayCommand(LoadFiltersAction);
		}
	}
}
