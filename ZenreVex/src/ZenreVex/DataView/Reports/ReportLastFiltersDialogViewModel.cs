/*
 * Keeps a newest-first list of report filter files, marks the active one and lets the user step to
 * newer or older entries or pick one directly. Filters switched elsewhere are moved or inserted at
 * index 0, and the list is trimmed to a configured maximum. Switches made here raise
 * UserChangedSelectedFilter with the chosen model. handlingFileLoad is set around those switches
 * so HandleActiveFilterSwitched ignores calls that arrive during them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using ZenreVex.Config;
using Common;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportLastFiltersDialogViewModel : ObservableObject
	{
		/// <summary>
		/// Position of the active entry in LastFilters, or null when none is active; it is
		/// recomputed only by the ActiveFilter setter.
		/// </summary>
		private int? selectedIndex;
		private Action<ReportFilterFileInfo> userChangedSelectedFilter;
		private bool handlingFileLoad;
		private ObservableCollection<ReportFilterFileInfoViewModel> lastFilters;
		private ReportFilterFileInfoViewModel activeFilter;
		private bool containsMultipleFilters;
		private ICommand nextFilterCommand;
		private ICommand previousFilterCommand;
		private RelayCommand<ReportFilterFileInfoViewModel> activateFilterCommand;
		
		/// <summary>
		/// Stored in the shared reports config and saved on every set, so a change persists at
		/// once.
		/// </summary>
		public int MaxLastFiltersCount
		{
			get => ConfigReports.I.MaxLastFiltersCount;
			set
			{
				ConfigReports.I.MaxLastFiltersCount = value;
				ConfigReports.I.Save();
			}
		}

		public event Action<ReportFilterFileInfo> UserChangedSelectedFilter
		{
			add => userChangedSelectedFilter += value;
			remove => userChangedSelectedFilter -= value;
		}

		public ObservableCollection<ReportFilterFileInfoViewModel> LastFilters
		{
			get => lastFilters;
			set
			{
				lastFilters = value;

				RaisePropertyChanged(nameof(LastFilters));
			}
		}

		public ReportFilterFileInfoViewModel ActiveFilter
		{
			get => activeFilter;
			set
			{
				// Only a real change clears the old selection flags and recomputes selectedIndex.
				if (activeFilter != value)
				{
					var previousActiveFilter = activeFilter;
					activeFilter = value;

					if (previousActiveFilter != value)
						SelectedFilterChanged(previousActiveFilter, value);
				}
			}
		}

		public bool ContainsMultipleFilters
		{
			get => containsMultipleFilters;
			set
			{
				containsMultipleFilters = value;

				RaisePropertyChanged(nameof(ContainsMultipleFilters));
			}
		}

		public ICommand NextFilterCommand
		{
			get => nextFilterCommand;
			set => nextFilterCommand = value;
		}

		public ICommand PreviousFilterCommand
		{
			get => previousFilterCommand;
			set => previousFilterCommand = value;
		}

		public RelayCommand<ReportFilterFileInfoViewModel> ActivateFilterCommand
		{
			get => activateFilterCommand;
			set => activateFilterCommand = value;
		}

		private void OnNextActiveFilter()
		{
			handlingFileLoad = true;

			// Index 0 is the newest entry, so "next" moves toward it; a null index fails the >=
			// test. Example: index 2 selects entry 1.
			if (LastFilters.Count > 0 && selectedIndex >= 1)
			{
				ActiveFilter = LastFilters[(selectedIndex??-1) - 1];
				userChangedSelectedFilter?.Invoke(ActiveFilter.Model);
			}

			handlingFileLoad = false;
		}
		
		private void OnPreviousActiveFilter()
		{
			handlingFileLoad = true;
			
			// "Previous" moves to an older entry; with no active entry, (null ?? -1) + 1 gives 0
			// and the newest entry is picked.
			if (LastFilters.Count > 0 && (selectedIndex == null || LastFilters.Count > selectedIndex + 1))
			{
				ActiveFilter = LastFilters[(selectedIndex??-1) + 1];
				userChangedSelectedFilter?.Invoke(ActiveFilter.Model);
			}
			
			handlingFileLoad = false;
		}

		private void ActivateFilter(ReportFilterFileInfoViewModel filterFileInfoViewModel)
		{
			handlingFileLoad = true;

			ActiveFilter = filterFileInfoViewModel;
			userChangedSelectedFilter?.Invoke(ActiveFilter.Model);
			handlingFileLoad = false;
		}
		
		public void HandleActiveFilterSwitched(ReportFilterFileInfo filter)
		{
			// Set while this class raises UserChangedSelectedFilter, so a switch reported back
			// during that call does not reorder the list.
			if (handlingFileLoad) return;

			if (filter == null)
			{
				ActiveFilter = null;
				return;
			}
			
			// Any entry for the same filter is removed and a fresh view model goes to the front,
			// so there are no duplicates. Because the instance is new, the setter always sees a
			// change and selectedIndex becomes 0.
			OnFilterFileLoaded(filter);
			ActiveFilter = AddFilterFileInfoViewModel(filter, 0);
			AdjustLastFiltersCountToMax();
		}

		public void HandleFilterFileNameChanged(ReportFilterFileInfo filter, string previousPath)
		{
			var filterFileInfoViewModel = GetByFileName(previousPath);
			filterFileInfoViewModel?.OnModelChanged(filter);
		}
		
		public void HandleFiltersLoaded(List<ReportFilterFileInfo> filters)
		{
			// The limit is raised rather than the list cut, so all loaded entries fit.
			if (filters.Count > MaxLastFiltersCount)
				MaxLastFiltersCount = filters.Count;
			
			// Inserting each at index 0 reverses the order again, so [A, B, C] goes in as C, B, A
			// and ends up as A, B, C.
			var filtersReversed = filters.ToList();
			filtersReversed.Reverse();
			filtersReversed.ForEach(HandleFiltersLoaded);
		}

		private void SelectedFilterChanged(ReportFilterFileInfoViewModel previous, ReportFilterFileInfoViewModel current)
		{
			LastFilters.ForEach(vm => vm.IsSelected = false);
				
			if (current != null)
				current.IsSelected = true;

			selectedIndex = current == null ? null : LastFilters.IndexOf(current);
		}
		
		private ReportFilterFileInfoViewModel getMatchingFilterFileInfoViewModel(ReportFilterFileInfo filter)
		{
			return LastFilters.FirstOrDefault(x => Equals(x.Model, filter));
		}
		
		private ReportFilterFileInfoViewModel GetByFileName(string filterFilePath)
		{
			return LastFilters.FirstOrDefault(x => x.FileName == filterFilePath);
		}
		
		private ReportFilterFileInfoViewModel AddFilterFileInfoViewModel(ReportFilterFileInfo filter)
		{
			return AddFilterFileInfoViewModel(filter, LastFilters.Count);
		}
		
		private ReportFilterFileInfoViewModel AddFilterFileInfoViewModel(ReportFilterFileInfo filter, int index = 0)
		{
			var vm = new ReportFilterFileInfoViewModel(filter);
			LastFilters.Insert(index, vm);
			
			return vm;
		}
		
		private void AdjustLastFiltersCountToMax()
		{
			if (LastFilters.Count > MaxLastFiltersCount)
				LastFilters.RemoveLast(LastFilters.Count - MaxLastFiltersCount);
		}
		
		private bool OnFilterFileLoaded(ReportFilterFileInfo filter)
		{
			var vm = getMatchingFilterFileInfoViewModel(filter);
			
			if (vm == null)
				return false;

			LastFilters.Remove(vm);
			
			return true;
		}

		private bool CanActivateNextActiveFilter()
		{
			// A null index makes this comparison false.
			var hasPrevious = selectedIndex >= 1;

			return LastFilters.Count > 1 && hasPrevious;
		}
		
		private bool CanActivatePreviousActiveFilter()
		{
			if (LastFilters.Count <= 1)
				return false;
			
			if (selectedIndex == null)
				return true;

			return LastFilters.Count > selectedIndex + 1;
		}

		private void LastFilters_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ContainsMultipleFilters = LastFilters.Count > 1;
		}
		
		private void HandleFiltersLoaded(ReportFilterFileInfo filter)
		{
			OnFilterFileLoaded(filter);
			AddFilterFileInfoViewModel(filter, 0);
		}
	}
}
