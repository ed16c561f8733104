/*
 * Keeps track of the report filter in effect: either a custom filter edited in a popup or one
 * loaded from a filter file. It tells a parent observer each time the applied filter changes.
 * Popup commands, cell removal, file events and last-filters loading all lead into TryApplyFilter.
 * That method skips filters equal to the last applied one, rebuilds the removable filter cells,
 * refreshes the editing view model and sends a persistable state to the parent. Three boolean
 * flags are set around the Apply, Reset and Remove flows so that nested calls started by property
 * setters skip steps that would repeat or undo work.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ZenreVex.Properties;
using Microsoft.Practices.Prism;
using Newtonsoft.Json;

#endregion

namespace ZenreVex.DataView
{
	using Poker = ZenreVex.Properties.Poker;
	using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

	public partial class ReportFilterStateViewModel : ObservableObject, IActiveReportFilterProvider
	{
		/// <summary>
		/// Receives the persistable state after each successful apply in TryApplyFilter.
		/// </summary>
		private readonly IReportFiltersStateChangedObserver parent;
		/// <summary>
		/// Created lazily by GetPersistantState and then reused, so the parent gets the same
		/// instance on every notification, with its fields overwritten.
		/// </summary>
		private ReportFiltersStateInfo reportFiltersState;
		/// <summary>
		/// True only while ResetFilter runs, so closing the popup from there does not go through
		/// OpenedStateChanged into ApplyFilter.
		/// </summary>
		private bool activeFileFilterChanged;
		/// <summary>
		/// True only while ApplyFilter runs. It stops the popup close from re-entering ApplyFilter
		/// and makes TryApplyFilter skip UpdateFilterUI, since the editor already holds the filter
		/// being applied.
		/// </summary>
		private bool defaultFiltersApplied;

		/// <summary>
		/// True only while RemoveFilter runs, so TryApplyFilter leaves FilterCells alone after the
		/// cell was removed directly.
		/// </summary>
		private bool invalidationRequired;

		/// <summary>
		/// Baseline for ValidateFilterAndWarnIfInvalidated, kept as a CloneByProto result; null
		/// means no narrowing filter has been applied yet.
		/// </summary>
		private ReportFilter lastActiveFilter;
		private ReportFilterFileInfo activeFileFilter;
		private ReportFilterViewModel reportFilter;
		private ObservableCollection<ReportFilterCellViewModel> filterCells;
		private ReportFilterFileDialogViewModel fileDialog;
		/// <summary>
		/// Must be set before any filter is applied or ActiveFileFilter changes, since those paths
		/// call into it without a null check.
		/// </summary>
		private ReportLastFiltersDialogViewModel lastFiltersDialog;
		private bool isPopupOpened;
		#region Properties

		/// <summary>
		/// The filter last passed through TryApplyFilter; null when no filter is in effect.
		/// </summary>
		public ReportFilter ActiveFilter { get; private set; }

		public bool IsCustomFilterSelected => ActiveFileFilter == null;

		public string ActiveFilterFilePath => ActiveFileFilter?.FileName;

	    /// <summary>
	    /// Assigning the same instance does nothing. A new value, null included, raises change
	    /// notification and tells the last-filters dialog which file is now active.
	    /// </summary>
	    public ReportFilterFileInfo ActiveFileFilter
		{
			get { return activeFileFilter; }
			set
			{
				if (activeFileFilter == value)
					return;

				activeFileFilter = value;
				RaisePropertyChanged(nameof(ActiveFileFilter));
				UpdatePathInLastFiltersIfRequired(value);
			}
		}

		public ReportFilterViewModel ReportFilter
		{
			get { return reportFilter; }
			set
			{
				reportFilter = value;
				RaisePropertyChanged(nameof(ReportFilter));
			}
		}

		public ObservableCollection<ReportFilterCellViewModel> FilterCells
		{
			get { return filterCells; }
			set
			{
				filterCells = value;
				RaisePropertyChanged(nameof(FilterCells));
			}
		}

		public ReportFilterFileDialogViewModel FileDialog
		{
			get { return fileDialog; }
			set
			{
				fileDialog = value;
				RaisePropertyChanged(nameof(FileDialog));
			}
		}

		public ReportLastFiltersDialogViewModel LastFiltersDialog
		{
			get { return lastFiltersDialog; }
			set
			{
				lastFiltersDialog = value;
				RaisePropertyChanged(nameof(LastFiltersDialog));
			}
		}

		/// <summary>
		/// Only a real change of value calls OpenedStateChanged, with (true, false) on close and
		/// (false, true) on open.
		/// </summary>
		public bool IsPopupOpened
		{
			get { return isPopupOpened; }
			set
			{
				// True when the new value differs from the current one.
				var previousIsOpenedValue = isPopupOpened != value;
				isPopupOpened = value;
				RaisePropertyChanged(nameof(IsPopupOpened));

				if (previousIsOpenedValue)
					OpenedStateChanged(!value, value);
			}
		}

		/// <summary>
		/// Each read of the property builds a new RelayCommand around the method.
		/// </summary>
		public ICommand ApplyFilterCommand => new RelayCommand(ApplyFilter);

		public ICommand ResetFilterCommand => new RelayCommand(ResetFilter);

		public RelayCommand<ReportFilterCellViewModel> RemoveFilterCellCommand { get; set; }

		#endregion

		/// <summary>
		/// Drops any file or custom filter; the flag keeps the popup close from applying the edited
		/// filter first. ClearActiveFileFilter then applies null, which UpdateFilterUI turns into a
		/// default ReportFilter in the editor.
		/// </summary>
		private void ResetFilter()
		{
			activeFileFilterChanged = true;
			IsPopupOpened = false;
			ClearActiveFileFilter();
			activeFileFilterChanged = false;
		}

		/// <summary>
		/// Applies whatever the popup editor holds as a custom filter, detaching the file filter
		/// only when the result differs from the last applied one. A null ReportFilter yields a
		/// null filter, which clears a narrowing filter already in effect.
		/// </summary>
		private void ApplyFilter()
		{
			defaultFiltersApplied = true;
			IsPopupOpened = false;
			var filter = ReportFilter?.GetModel();
			if (ValidateFilterAndWarnIfInvalidated(filter))
				ApplyCustomFilter(filter);
			defaultFiltersApplied = false;
		}

		/// <summary>
		/// The cell's ClearValueAction resets its one setting to default on the editor's model. The
		/// file filter is then dropped and the result applied as a custom filter. Because the cell
		/// is already gone, invalidationRequired keeps TryApplyFilter from rebuilding FilterCells,
		/// while the editor is still refreshed.
		/// </summary>
		private void RemoveFilter(ReportFilterCellViewModel cellViewModel)
		{
			invalidationRequired = true;
			FilterCells.Remove(cellViewModel);
			var def = ReportFilter.GetModel();
			cellViewModel.ClearValueAction(def);
			ActiveFileFilter = null;
			LastFiltersDialog.HandleActiveFilterSwitched(null);
			ApplyCustomFilter(def);
			invalidationRequired = false;
		}

		/// <summary>
		/// Opening never applies anything. Only a close outside ApplyFilter and ResetFilter applies
		/// the edited filter.
		/// </summary>
		private void OpenedStateChanged(bool fromOpenedToClosed, bool fromClosedToOpened)
		{
			if (fromClosedToOpened || defaultFiltersApplied || activeFileFilterChanged)
				return;

			ApplyFilter();
		}

		private void UpdatePathInLastFiltersIfRequired(ReportFilterFileInfo fileInfo)
		{
			LastFiltersDialog.HandleActiveFilterSwitched(ActiveFileFilter);
		}

		/// <summary>
		/// Null or empty lists are ignored. Otherwise the dialog receives the whole list and the
		/// first entry becomes the active file filter.
		/// </summary>
		private void LoadLastFilters(List<ReportFilterFileInfo> filters)
		{
			if (filters == null || filters.Count == 0)
				return;

			LastFiltersDialog.HandleFiltersLoaded(filters);
			ActivateFilter(filters[0]);
		}

		/// <summary>
		/// A rename is reported only when the save had a previous path that differs from the new
		/// one, and a save made from a custom filter switches the dialog to the new file. Setting
		/// ActiveFileFilter afterwards makes the setter notify the dialog again if the instance
		/// changed; the filter itself is not reapplied.
		/// </summary>
		private void HandleFilterSavedAs(ReportFilterSavedAsEventArgs eventArgs)
		{
			if (eventArgs.PreviousPath != null && eventArgs.NewPath != eventArgs.PreviousPath)
				LastFiltersDialog.HandleFilterFileNameChanged(eventArgs.ReportFilterFileInfo,
					eventArgs.PreviousPath);

			if (ActiveFileFilter == null)
				LastFiltersDialog.HandleActiveFilterSwitched(eventArgs.ReportFilterFileInfo);

			ActiveFileFilter = eventArgs.ReportFilterFileInfo;
		}

		private void ReapplyActiveFileFilter(ReportFilterFileInfo fileFilter)
		{
			ActivateFilter(fileFilter);
		}

		/// <summary>
		/// Needs a non-null ActiveFileFilter, which HandleFilterFileChanged ensures. Reapplies only
		/// when the file's filter differs from the last applied one.
		/// </summary>
		private void ReapplyActiveFileFilter()
		{
			if (ValidateFilterAndWarnIfInvalidated(ActiveFileFilter.Filter))
				ActivateFilter(ActiveFileFilter);
		}

		// Resetting file filter to null
		private void ClearActiveFileFilter()
		{
			ActiveFileFilter = null;
			TryApplyFilter(null);
		}

		private void ApplyCustomFilter(ReportFilter def)
		{
			ActiveFileFilter = null;
			TryApplyFilter(def);
		}

		// Applying file filter with clone
		private void ActivateFilter(ReportFilterFileInfo fileFilter, bool repeatNonNullValidation = true)
		{
			ActiveFileFilter = fileFilter;
			TryApplyFilter(fileFilter != null ? fileFilter.Filter.CloneByProto() : null);
		}

		/// <summary>
		/// Does nothing when both the new and last filters are null, or when validation finds no
		/// change. Order matters: cells are rebuilt, the baseline updated, ActiveFilter set and the
		/// editor refreshed before the parent is notified, so GetPersistantState reads the new
		/// ActiveFilter.
		/// </summary>
		private void TryApplyFilter(ReportFilter filter)
		{
			if (filter == null && lastActiveFilter == null)
				return;

			if (!ValidateFilterAndWarnIfInvalidated(filter))
				return;

			if (!invalidationRequired)
				FilterCurrentFiltersCollection(filter);

			lastActiveFilter = filter != null ? filter.CloneByProto() : null;

			ActiveFilter = filter;
			if (!defaultFiltersApplied)
				UpdateFilterUI(filter);

			parent.OnReportFiltersStateChanged(GetPersistantState(), true);
		}

		/// <summary>
		/// Returns true when applying filter would change what is in effect. With nothing applied,
		/// a filter that hits all hands gives false. With a narrowing filter applied, null gives
		/// true. Two equal filters give false.
		/// </summary>
		private bool ValidateFilterAndWarnIfInvalidated(ReportFilter filter)
		{
			if (lastActiveFilter == null)
				return filter != null && !filter.HitsAllHands();

			if (filter == null)
				return !lastActiveFilter.HitsAllHands();

			return !filter.Equals(lastActiveFilter);
		}

		/// <summary>
		/// Null becomes a fresh default ReportFilter so the editor shows empty values. The view
		/// model is created on first use; afterwards the same view model gets the new filter
		/// through both Model and SetModel.
		/// </summary>
		private void UpdateFilterUI(ReportFilter filter)
		{
			if (filter == null)
				filter = new ReportFilter();

			if (ReportFilter == null)
			{
				ReportFilter = new ReportFilterViewModel(filter, true);
				return;
			}

			ReportFilter.Model = filter;
			ReportFilter.SetModel(filter);
		}

		/// <summary>
		/// Null leaves the collection empty.
		/// </summary>
		private void FilterCurrentFiltersCollection(ReportFilter filter)
		{
			FilterCells.Clear();
			if (filter == null)
				return;

			FilterCells.AddRange(GetFilterCellsCollection(filter));
		}

		/// <summary>
		/// CustomFilter is saved only for a narrowing filter not tied to a file. A file-backed
		/// filter is saved by its path instead, and the last-filters list by file names in dialog
		/// order.
		/// </summary>
		private ReportFiltersStateInfo GetPersistantState()
		{
			if (reportFiltersState == null)
				reportFiltersState = new ReportFiltersStateInfo();

			reportFiltersState.CustomFilter = ActiveFileFilter == null && ActiveFilter != null &&
			                                  !ActiveFilter.HitsAllHands()
				? ActiveFilter
				: null;
			reportFiltersState.ActiveFilterFile = ActiveFilterFilePath;
			reportFiltersState.LastFiltersFiles =
				LastFiltersDialog.LastFilters.Select(c => c.Model.FileName).ToList();
			return reportFiltersState;
		}

		/// <summary>
		/// Reacts only when the changed file is the active one, compared by reference.
		/// </summary>
		private void HandleFilterFileChanged(ReportFilterFileInfo fileFilter)
		{
			if (fileFilter == null || fileFilter != ActiveFileFilter)
				return;

			ReapplyActiveFileFilter();
		}

		/// <summary>
		/// Lazily yields one removable cell per setting that differs from a default ReportFilter.
		/// Each cell carries a label and an action that resets that setting to default on a given
		/// model. The body runs while FilterCells.AddRange enumerates it.
		/// </summary>
		private IEnumerable<ReportFilterCellViewModel> GetFilterCellsCollection(ReportFilter filter)
		{
			var def = new ReportFilter();
			var defHandFilter = def.ReportHandDataFilter;
			var defTrnyFilter = def.TournamentInfoFilter;
			var handFilter = filter.ReportHandDataFilter;
			var trnyFilter = filter.TournamentInfoFilter;

			if (handFilter.Room != defHandFilter.Room)
				yield return new ReportFilterCellViewModel(
					$"{Poker.Room}: {handFilter.Room.Value.FullName()}",
					model => model.ReportHandDataFilter.Room = defHandFilter.Room);
			// Range settings produce a cell only when their range does not overlap the default
			// range.
			if (!handFilter.FishCount.Overlaps(defHandFilter.FishCount))
				yield return new ReportFilterCellViewModel(
					$"{Poker.FishCount}: {handFilter.FishCount.ToStringRounded()}",
					model => model.ReportHandDataFilter.FishCount = defHandFilter.FishCount);
			if (!handFilter.BbAmount.Overlaps(defHandFilter.BbAmount))
				yield return new ReportFilterCellViewModel(
					$"{Poker.BigBlindSize}: {handFilter.BbAmount.ToStringRounded()}",
					model => model.ReportHandDataFilter.BbAmount = defHandFilter.BbAmount);
			if (!handFilter.PlayersInHand.Overlaps(defHandFilter.PlayersInHand))
				yield return new ReportFilterCellViewModel(
					$"{Poker.PlayersInHand}: {handFilter.PlayersInHand.ToStringRounded()}",
					model => model.ReportHandDataFilter.PlayersInHand = defHandFilter.PlayersInHand);
			if (!handFilter.TableSize.Overlaps(defHandFilter.TableSize))
				yield return new ReportFilterCellViewModel(
					$"{Poker.TableSize}: {handFilter.TableSize.ToStringRounded()}",
					model => model.ReportHandDataFilter.TableSize = defHandFilter.TableSize);
			if (!handFilter.InitialStacksize.Overlaps(defHandFilter.InitialStacksize))
				yield return new ReportFilterCellViewModel(
					$"{PopupHudEditor.InitialStacksize}: {handFilter.InitialStacksize.ToStringRounded()}",
					model => model.ReportHandDataFilter.InitialStacksize = defHandFilter.InitialStacksize);
			// There is no default to compare with here; any value produces a cell, and clearing
			// sets it back to null.
			if (handFilter.DistanceToFish.HasValue)
				yield return new ReportFilterCellViewModel(
					$"{Poker.DistanceToFish}: {handFilter.DistanceToFish}",
					model => model.ReportHandDataFilter.DistanceToFish = default(int?));
			if (!handFilter.MaxFishVpip.Overlaps(defHandFilter.MaxFishVpip))
				yield return new ReportFilterCellViewModel(
					$"{Poker.FishVpip}: {handFilter.MaxFishVpip.ToStringRounded()}",
					model => model.ReportHandDataFilter.MaxFishVpip = defHandFilter.MaxFishVpip);
			if (!handFilter.CurrentSessionLengthMinutes.Overlaps(defHandFilter.CurrentSessionLengthMinutes))
				yield return new ReportFilterCellViewModel(
					$"{Poker.CurrentSessionLengthMinutes}: {handFilter.CurrentSessionLengthMinutes.ToStringRounded()}",
					model => model.ReportHandDataFilter.CurrentSessionLengthMinutes = defHandFilter.CurrentSessionLengthMinutes);
			// Either bound being non-zero counts as set. For example, bounds 9 and 17 are shown as
			// 09:00-17:00, and clearing zeroes both.
			if (handFilter.DatePlayedHourLeft != 0 || handFilter.DatePlayedHourRight != 0)
				yield return new ReportFilterCellViewModel(
					$"{Poker.DateTimeHourPlayed}: {handFilter.DatePlayedHourLeft.ToString("00")}:00-{handFilter.DatePlayedHourRight.ToString("00")}:00",
					model =>
					{
						model.ReportHandDataFilter.DatePlayedHourLeft = 0;
						model.ReportHandDataFilter.DatePlayedHourRight = 0;
					});
			// Each flag like this produces a cell when true, and clearing sets it to false.
			if (handFilter.IsZoom)
				yield return new ReportFilterCellViewModel(Poker.IsZoom, model => model.ReportHandDataFilter.IsZoom = false);
			if (handFilter.IsCap)
				yield return new ReportFilterCellViewModel(Poker.IsCap, model => model.ReportHandDataFilter.IsCap = false);
			if (handFilter.IsRegularTable)
				yield return new ReportFilterCellViewModel(Poker.RegularTable, model => model.ReportHandDataFilter.IsRegularTable = false);
			if (handFilter.IsLimit)
				yield return new ReportFilterCellViewModel(Poker.IsLimit, model => model.ReportHandDataFilter.IsLimit = false);
			if (handFilter.IsPotLimit)
				yield return new ReportFilterCellViewModel(Poker.IsPotLimit, model => model.ReportHandDataFilter.IsPotLimit = false);
			if (handFilter.IsNoLimit)
				yield return new ReportFilterCellViewModel(Poker.IsNoLimit, model => model.ReportHandDataFilter.IsNoLimit = false);
			if (handFilter.IsHoldem)
				yield return new ReportFilterCellViewModel(Poker.IsHoldem, model => model.ReportHandDataFilter.IsHoldem = false);
			if (handFilter.IsOmaha)
				yield return new ReportFilterCellViewModel(Poker.IsOmaha, model => model.ReportHandDataFilter.IsOmaha = false);
			// The rebuys range lives on the filter itself rather than on its hand or tournament
			// part, and is judged by IsRebuysRangeDefault.
			if (!filter.IsRebuysRangeDefault)
				yield return new ReportFilterCellViewModel(
					$"{Poker.Rebuys}: {filter.RebuysRange.ToStringRounded()}", model => model.RebuysRange = def.RebuysRange);
			if (handFilter.WentToShowdown.HasValue)
				yield return new ReportFilterCellViewModel(
					$"{Poker.WentToShowdown}: {handFilter.WentToShowdown.Value}",
					model => model.ReportHandDataFilter.WentToShowdown = default(bool?));
			if (handFilter.SomeonePostedBlindsOutOfQueue)
				yield return new ReportFilterCellViewModel(Poker.BlindPostersOutOfQueue,
					model => model.ReportHandDataFilter.SomeonePostedBlindsOutOfQueue = false);
			if (handFilter.WonHand)
				yield return new ReportFilterCellViewModel(Poker.WonHand, model => model.ReportHandDataFilter.WonHand = false);
			if (handFilter.IsInPositionFlop)
				yield return new ReportFilterCellViewModel(Poker.IsInPositionFlop,
					model => model.ReportHandDataFilter.IsInPositionFlop = false);
			if (handFilter.IsOutOfPositionFlop)
				yield return new ReportFilterCellViewModel(Poker.IsOutOfPositionOnFlop,
					model => model.ReportHandDataFilter.IsOutOfPositionFlop = false);
			if (handFilter.PlayerPositions != defHandFilter.PlayerPositions)
				yield return new ReportFilterCellViewModel(
					$"{Poker.Positions}: {handFilter.PlayerPositions.GetDescription()}",
					model => model.ReportHandDataFilter.PlayerPositions = defHandFilter.PlayerPositions);
			if (handFilter.PositionsOfFirstRaiser != defHandFilter.PositionsOfFirstRaiser)
				yield return new ReportFilterCellViewModel(
					$"{Poker.FirstRaiserPositionLower}: {handFilter.PositionsOfFirstRaiser.GetDescription()}",
					model => model.ReportHandDataFilter.PositionsOfFirstRaiser = defHandFilter.PositionsOfFirstRaiser);
			// A non-empty range is shown by its range string passed through CutOverflow with 50;
			// clearing sets the range to null.
			if (handFilter.PreflopRange != null && !handFilter.PreflopRange.IsEmpty)
				yield return new ReportFilterCellViewModel(handFilter.PreflopRange.ToRangeString().CutOverflow(50),
					model => model.ReportHandDataFilter.PreflopRange = null);

			// Action cells come from the editor view model's action filter, given the model's
			// action filter, so ReportFilter must be set when this is enumerated.
			foreach (var actionFilterCell in ReportFilter.ReportHandDataFilter.ActionFilter.ToFilterCells(
				handFilter.ActionFilter))
				yield return actionFilterCell;

			// Tournament filter

			if (!trnyFilter.BuyIn.Overlaps(defTrnyFilter.BuyIn))
				yield return new ReportFilterCellViewModel(
					$"{Poker.BuyIn}: {trnyFilter.BuyIn.ToStringRounded()}",
					model => model.TournamentInfoFilter.BuyIn = defTrnyFilter.BuyIn);

			// Tournament settings follow the same rules, compared against the default tournament
			// filter.
			if (trnyFilter.Room != defTrnyFilter.Room)
				yield return new ReportFilterCellViewModel(
					$"{Poker.Room}: {trnyFilter.Room.Value.FullName()}",
					model => model.TournamentInfoFilter.Room = defTrnyFilter.Room);

			if (!trnyFilter.InitialStacksizeInBb.Overlaps(defTrnyFilter.InitialStacksizeInBb))
				yield return new ReportFilterCellViewModel(
					$"{Poker.InitialTrnyStacksizeInBb}: {trnyFilter.InitialStacksizeInBb.ToStringRounded()}",
					model => model.TournamentInfoFilter.InitialStacksizeInBb = defTrnyFilter.InitialStacksizeInBb);

			if (!trnyFilter.TotalPlayers.Overlaps(defTrnyFilter.TotalPlayers))
				yield return new ReportFilterCellViewModel(
					$"{Poker.TotalPlayerInTrny}: {trnyFilter.TotalPlayers.ToStringRounded()}",
					model => model.TournamentInfoFilter.TotalPlayers = defTrnyFilter.TotalPlayers);

			if (!trnyFilter.TableSize.Overlaps(defTrnyFilter.TableSize))
				yield return new ReportFilterCellViewModel(
					$"{Poker.TableSize}: {trnyFilter.TableSize.ToStringRounded()}",
					model => model.TournamentInfoFilter.TableSize = defTrnyFilter.TableSize);

			// A true bounty flag produces a cell, and clearing sets it to false.
			if (trnyFilter.HasBounty)
				yield return new ReportFilterCellViewModel(Poker.HasBounty, model => model.TournamentInfoFilter.HasBounty = false);
		}
	}
}
