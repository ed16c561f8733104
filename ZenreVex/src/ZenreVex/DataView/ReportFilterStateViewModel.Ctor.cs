using System.Collections.ObjectModel;
using Common;
using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
	public partial class ReportFilterStateViewModel
	{
		/// <summary>
		/// A report's filters (<paramref name="parent"/> is the report, told of each change: it keeps the state and
		/// updates): the filter's editor and cells (a cell removed clears its condition), the filter files' dialog (the
		/// active file saved is applied again, a filter saved as a file makes that file active, the files loaded join the
		/// last filters and the first is applied), the last filters (the one chosen is applied). It starts from the state
		/// last kept for the report: its last filters, then its custom filter or its active file.
		/// </summary>
		public ReportFilterStateViewModel(IReportFiltersStateChangedObserver parent, ReportFiltersStateInfo lastState)
		{
			this.parent = parent;
			FilterCells = new ObservableCollection<ReportFilterCellViewModel>();
			RemoveFilterCellCommand = new RelayCommand<ReportFilterCellViewModel>(RemoveFilter);
			FileDialog = new ReportFilterFileDialogViewModel(this);
			FileDialog.FilterSaved += HandleFilterFileChanged;
			FileDialog.FilterSavedAs += HandleFilterSavedAs;
			FileDialog.FiltersLoaded += LoadLastFilters;
			LastFiltersDialog = new ReportLastFiltersDialogViewModel();
			LastFiltersDialog.UserChangedSelectedFilter += ReapplyActiveFileFilter;
			// Builds the editor from an empty filter before any state is applied, so ReportFilter
			// is set for later calls such as RemoveFilter.
			UpdateFilterUI(null);

			var state = ReportFiltersState.Load(lastState);
			// The last filters are loaded first, so that activating a file below can mark its
			// entry among them.
			if (state.LastFilters != null)
				LastFiltersDialog.HandleFiltersLoaded(state.LastFilters);
			// A custom filter takes precedence over the active file.
			if (state.IsCustomFilterSelected)
				ApplyCustomFilter(state.CustomFilter);
			else
				ActivateFilter(state.ActiveFileFilter);
		}
	}
}
