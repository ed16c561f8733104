/*
 * Saves and loads report filter files through file dialogs and reports each result through events.
 * Save writes the active filter to its current path, or falls back to Save As when the filter has
 * no path yet. Save As asks for a .repf path, writes the filter there and reports both the old and
 * the new path. Load lets the user pick files, reads each one through the repository and reports
 * those that could be read.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public partial class ReportFilterFileDialogViewModel : ObservableObject
	{
		private readonly IActiveReportFilterProvider activeFilterProvider;
		
		public event Action<ReportFilterFileInfo> FilterSaved;
		public event Action<ReportFilterSavedAsEventArgs> FilterSavedAs;
		public event Action<List<ReportFilterFileInfo>> FiltersLoaded;

		public ICommand SaveFilterCommand { get; set; }
		public ICommand SaveFilterAsCommand { get; set; }
		public ICommand LoadFiltersCommand { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveFilterCommandAction()
		{
			// With no active filter there is nothing to save, so the method returns without
			// raising any event.
			if (activeFilterProvider.ActiveFilter == null)
				return;

			// A filter that was never saved has no path, so the save goes through the Save As
			// dialog, and listeners get FilterSavedAs rather than FilterSaved.
			if (activeFilterProvider.ActiveFilterFilePath == null)
			{
				InvokeSaveFilterAsCommand();
				return;
			}

			FilterSaved?.Invoke(Workflow
				.GetOrThrow<ReportFilterFileInfoRepository>()
				.Save(activeFilterProvider.ActiveFilterFilePath, activeFilterProvider.ActiveFilter));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InvokeSaveFilterAsCommand()
		{
			if (activeFilterProvider.ActiveFilter == null)
				return;

			// The dialog is given the current path, which may be null, together with the .repf
			// extension; a null result is treated as a cancel and nothing is written.
			string path = Workflow.GetOrThrow<IFileDialogs>().ChooseFileToSave(
					activeFilterProvider.ActiveFilterFilePath, ".repf");

			if (path != null)
			{
				// PreviousPath is null when the filter is saved for the first time, so listeners
				// can tell a first save from a move to a new path.
				ReportFilterSavedAsEventArgs args = new ReportFilterSavedAsEventArgs
				{
					NewPath = path,
					PreviousPath = activeFilterProvider.ActiveFilterFilePath,
					ReportFilterFileInfo = Workflow
						.GetOrThrow<ReportFilterFileInfoRepository>()
						.Save(path, activeFilterProvider.ActiveFilter)
				};
				
				FilterSavedAs?.Invoke(args);
			}
		}
			
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadFiltersAction()
		{
			List<string> paths = Workflow.GetOrThrow<IFileDialogs>().ChooseFiles(
				true, "Report Filters (*.repf)|" +
				      "*.repf|" +
				      "All files (*.*)|*.*");
         
			if (paths != null)
			{
				// The repository returns null for missing or unreadable files, and those entries
				// are dropped, so the event may get fewer entries than were chosen, or none.
				var infos = paths.Select(x => Workflow.GetOrThrow<ReportFilterFileInfoRepository>().Get(x))
					.NotNull()
					.ToList();
            
				FiltersLoaded?.Invoke(infos);
			}
		}
		
		/// <summary>
		/// Both checks return false when no filter is active or when the active filter hits all
		/// hands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanSaveFilter() => activeFilterProvider.ActiveFilter != null 
		                                && !activeFilterProvider.ActiveFilter.HitsAllHands();

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanSaveFilterAs() => activeFilterProvider.ActiveFilter != null 
		                                  && !activeFilterProvider.ActiveFilter.HitsAllHands();
	}
}
