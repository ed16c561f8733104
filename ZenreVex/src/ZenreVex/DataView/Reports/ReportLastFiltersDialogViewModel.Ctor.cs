using System.Collections.ObjectModel;
using Common;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportLastFiltersDialogViewModel
	{
		/// <summary>
		/// The filter files used last, the latest first: none yet; the next and previous commands (and a filter chosen
		/// from the list) make another one active.
		/// </summary>
		public ReportLastFiltersDialogViewModel()
		{
			LastFilters = new ObservableCollection<ReportFilterFileInfoViewModel>();
			// This keeps ContainsMultipleFilters in step with the list's count.
			LastFilters.CollectionChanged += LastFilters_OnCollectionChanged;
			// Next moves toward index 0, the latest entry, and Previous moves toward older
			// entries.
			NextFilterCommand = new RelayCommand(OnNextActiveFilter, CanActivateNextActiveFilter);
			PreviousFilterCommand = new RelayCommand(OnPreviousActiveFilter, CanActivatePreviousActiveFilter);
			ActivateFilterCommand = new RelayCommand<ReportFilterFileInfoViewModel>(ActivateFilter);
		}
	}
}
