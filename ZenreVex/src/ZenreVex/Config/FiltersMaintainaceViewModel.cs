/*
 * Counts the filters and how many of them popup profiles, HUD profiles and filter groups
 * reference, and deletes the filters that are no longer used. The view starts a count each time it
 * is shown. Counting reads the repositories on background tasks and publishes each result through
 * a change-notifying property. Deletion first checks for open editor windows and asks for
 * confirmation, then works off the UI thread and recounts. The recount refreshes the command's
 * enabled state, which depends on UnusedFilters.
 */
namespace ZenreVex.Config
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Input;
	using global::Common;
	using ZenreVex.Common;
	using ZenreVex.FilterEditor;
	using ZenreVex.Model;
	using ZenreVex.PopupHudEditor;
	using ZenreVex.Properties;

	public class FiltersMaintainaceViewModel : ObservableObject, ILoadedObserver
	{
		private int totalFilters;
		private int filtersInPopups;
		private int filtersInHuds;

		private int filtersInGroups;
		private int unusedFilters;
		private bool isBusy;
		private ICommand deleteUnusedFilters;

		/// <summary>The filters' counts (taken when the view is loaded, OnLoaded) and the removal of the unused filters, while there are some.</summary>
		public FiltersMaintainaceViewModel()
		{
			this.DeleteUnusedFilters = new RelayCommand(this.DeleteUnusedFiltersExecute, this.DeleteUnusedFiltersCanExecute);
		}

		public int TotalFilters
		{
			get
			{
				return this.totalFilters;
			}

			set
			{
				this.totalFilters = value;
				this.RaisePropertyChanged(nameof(this.TotalFilters));
			}
		}

		public int FiltersInPopups
		{
			get
			{
				return this.filtersInPopups;
			}

			set
			{
				this.filtersInPopups = value;
				this.RaisePropertyChanged(nameof(this.FiltersInPopups));
			}
		}

		public int FiltersInHuds
		{
			get
			{
				return this.filtersInHuds;
			}

			set
			{
				this.filtersInHuds = value;
				this.RaisePropertyChanged(nameof(this.FiltersInHuds));
			}
		}

		public int FiltersInGroups
		{
			get
			{
				return this.filtersInGroups;
			}

			set
			{
				this.filtersInGroups = value;
				this.RaisePropertyChanged(nameof(this.FiltersInGroups));
			}
		}

		public int UnusedFilters
		{
			get
			{
				return this.unusedFilters;
			}

			set
			{
				this.unusedFilters = value;
				this.RaisePropertyChanged(nameof(this.UnusedFilters));
			}
		}

		public bool IsBusy
		{
			get
			{
				return this.isBusy;
			}

			set
			{
				this.isBusy = value;
				this.RaisePropertyChanged(nameof(this.IsBusy));
			}
		}

		public ICommand DeleteUnusedFilters
		{
			get
			{
				return this.deleteUnusedFilters;
			}

			set
			{
				this.deleteUnusedFilters = value;
			}
		}

		/// <summary>
		/// Stops if any editor or filter editor window is open, or if the user answers anything but
		/// Yes; otherwise IsBusy stays set through removal and recount.
		/// </summary>
		public async void DeleteUnusedFiltersExecute()
		{
			if (AppWindowsHelper.FindWindows(x => x is EditorWindow || x is FilterEditorWindow).Any())
			{
				Workflow.Get<IMessageDialogService>().ShowOkDialog(Config.CloseEditorWindows);
				return;
			}

			if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Common.AreYouSure, false) != MessageBoxResult.Yes)
			{
				return;
			}

			this.IsBusy = true;

			// Removal runs before the directory sweep so that folders emptied by deleted filters
			// are removed too; each await resumes on the calling context before the next step
			// starts.
			await Task.Factory.StartNew(() => UnusedEntitiesHelper.RemoveUnusedFilters());
			await Task.Factory.StartNew(() => DirectoryHelper.RemoveEmptyDirectories(PathsProvider.GetAbsoluteDir<Filter>()));

			await this.UpdateCounts();

			this.IsBusy = false;
		}

		public void OnLoaded()
		{
			this.IsBusy = true;

			this.UpdateCounts();

			this.IsBusy = false;
		}

		public async Task UpdateCounts()
		{
			// Read directly on the calling thread from ListObjects, while the other counts use
			// ListObjectsThreadSafe inside background tasks.
			this.TotalFilters = Workflow.Get<Repository<Filter>>().ListObjects.Count;

			// Each profile's filter ids are de-duplicated, then de-duplicated again across
			// profiles, so a filter used by several popups counts once; for example, profiles with
			// {1,2} and {2,3} give 3.
			var popups = await Task<int>.Factory.StartNew(() => Workflow.Get<Repository<PopupProfile>>().ListObjectsThreadSafe.SelectMany(x => x.Popup.GetFiltersToImportWithDependancies(new System.Collections.Generic.HashSet<int>()).Distinct()).Distinct().Count());
			this.FiltersInPopups = popups;

			var huds = await Task<int>.Factory.StartNew(() => Workflow.Get<Repository<HudProfile>>().ListObjectsThreadSafe.SelectMany(x => x.Popup.GetFiltersToImportWithDependancies(new System.Collections.Generic.HashSet<int>()).Distinct()).Distinct().Count());
			this.FiltersInHuds = huds;

			var filterGroup = await Task<int>.Factory.StartNew(() => Workflow.Get<Repository<FilterGroup>>().ListObjectsThreadSafe.Select(x => x.FilterId).Distinct().Count());
			this.FiltersInGroups = filterGroup;

			var unusedFilters = await Task<int>.Factory.StartNew(() => UnusedEntitiesHelper.GetUnsedFilters().Count());
			this.UnusedFilters = unusedFilters;

			// Asks WPF to re-evaluate CanExecute so the delete command follows the new
			// UnusedFilters value.
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// UnusedFilters is 0 before the first count, so the command starts disabled.
		/// </summary>
		private bool DeleteUnusedFiltersCanExecute()
		{
			return this.UnusedFilters > 0;
		}
	}
}
