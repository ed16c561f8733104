using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Database.Providers;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
	/// <summary>
	/// View model for Replayer hand list
	/// </summary>
	public class ReplayerHandListViewModel : ObservableObject, IReplayerHandListNavigationStateProvider, IReplayerHandListNavigationObserver
	{
		public event Action<ReplayerHandListItem> SelectedHandChanged;

		/// <summary>
		/// Position of SelectedHand in Hands, or -1 after a null selection. Next/previous
		/// availability and navigation rely on it.
		/// </summary>
		private int currentIndex;
		/// <summary>
		/// Set while this instance marks or unmarks a hand. The HandMarked/HandUnmarked handlers
		/// ignore events during that time, because the item is already updated directly.
		/// </summary>
		private bool isMarkChangedByUser;
		/// <summary>
		/// While set, assignments to SelectedHand are ignored. This keeps a selection pushed during
		/// RemoveAt from taking effect.
		/// </summary>
		private bool blockHandCollectionChanges;
		/// <summary>
		/// Disables the export command while an export runs.
		/// </summary>
		private bool isTransactionInProgress;
		private readonly IMarkedHandsProvider markedHandsProvider;
		/// <summary>
		/// Empty when no full list was given. Export and hand details then fall back to the loaded
		/// hands in Hands.
		/// </summary>
		private List<HandIdViewProps> fullHandList;
		private ReplayerHandsCollection hands;
		private ReplayerHandListItemViewModel selectedHand;

		/// <summary>
		/// Collection with all hands
		/// </summary>
		public ReplayerHandsCollection Hands
		{
			get => hands;
			set
			{
				hands = value;

				RaisePropertyChanged();
			}
		}
		
		/// <summary>
		/// View model for selected hand
		/// </summary>
		public ReplayerHandListItemViewModel SelectedHand
		{
			get => selectedHand;
			set
			{
				// Ignored entirely while a hand is being removed; currentIndex is not updated
				// either.
				if (blockHandCollectionChanges)
					return;

				// Null is rejected and logged with a stack trace, and the previous selection
				// stays.
				if (value == null)
				{
					LogSessions.Replayer.LogError(string.Format("SelectedHand can't be null\n{0}", new StackTrace()));
					return;
				}

				bool isChanged = selectedHand != value;
				selectedHand = value;
				// Recomputed on every set, even if the same item is set again, so currentIndex
				// follows the item's new position after filtering or removal.
				currentIndex = Hands.IndexOf(value);

				// Subscribers are notified only when the item reference changes. PropertyChanged
				// is raised on every accepted set.
				if (isChanged)
					RaiseSelectedHandChanged();
				
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Command for removing selected hand from list
		/// </summary>
		public ICommand RemoveSelectedHandCommand { get; set; }
		
		/// <summary>
		/// Command for marking selected hand
		/// </summary>
		public ICommand MarkSelectedHandCommand { get; set; }
		
		/// <summary>
		/// Command for unmarking selected hand
		/// </summary>
		public ICommand UnmarkSelectedHandCommand { get; set; }
		
		/// <summary>
		/// Command for exporting all hands
		/// </summary>
		public ICommand ExportAllHandsCommand { get; set; }
		
		/// <summary>
		/// Command for selecting next hand
		/// </summary>
		public ICommand NextHandCommand { get; set; }
		
		/// <summary>
		/// Command for selecting previous hand
		/// </summary>
		public ICommand PreviousHandCommand { get; set; }
		
		/// <summary>
		/// Command for showing selected hand history in a specialized window
		/// </summary>
		public ICommand ShowSelectedHandHistoryCommand { get; set; }
		
		/// <summary>
		/// Command for applying a filter with only hands on the current table 
		/// </summary>
		public ICommand FilterHandsByCurrentTableCommand { get; set; }
		
		/// <summary>
		/// Command for clearing the hands filter and showing all hands again
		/// </summary>
		public ICommand ClearFilterCommand { get; set; }
		
		/// <summary>
		/// Command for opening the hand details window
		/// </summary>
		public ICommand HandDetailsCommand { get; set; }

		/// <summary>
		/// Example: with 3 hands and currentIndex 2 there is no next hand. With currentIndex -1,
		/// any non-empty list has a next hand.
		/// </summary>
		public bool IsNextHandAvailable => Hands.Count > currentIndex + 1;
		public bool IsPreviousHandAvailable => Hands.Count > 0 && currentIndex > 0;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="markedHandsProvider">Hand marks provider</param>
		/// <param name="selectedHandChanged">Hand change handler</param>
		/// <param name="fullHandList">All hands of the list it came from (exported and browsed in the hand details), loaded or not</param>
		public ReplayerHandListViewModel(IMarkedHandsProvider markedHandsProvider, Action<ReplayerHandListItem> selectedHandChanged, List<HandIdViewProps> fullHandList = null)
		{
			this.markedHandsProvider = markedHandsProvider;
			SelectedHandChanged += selectedHandChanged;
			// Null becomes an empty list, so later code never needs to check for null.
			this.fullHandList = fullHandList ?? new List<HandIdViewProps>();
			Hands = new ReplayerHandsCollection(new List<HandIdViewProps>());
			// Removal needs at least two hands, so a hand always remains to be selected
			// afterwards.
			RemoveSelectedHandCommand = new RelayCommand(RemoveSelectedHandExecute, CanSelectedHandNavigationNext);
			MarkSelectedHandCommand = new RelayCommand(MarkSelectedHandExecute, CanSelectedHandBeMarked);
			UnmarkSelectedHandCommand = new RelayCommand(UnmarkSelectedHandExecute, CanSelectedHandBeUnmarked);
			ExportAllHandsCommand = new RelayCommand(ExportAllHandsExecute, CanHandsBeExported);
			NextHandCommand = new RelayCommand(OnNextHand, CanSelectNextHand);
			PreviousHandCommand = new RelayCommand(OnPreviousHand, CanSelectPreviousHand);
			ShowSelectedHandHistoryCommand = new RelayCommand(ShowSelectedHandHistoryExecute, CanSelectedHandHistoryBeShown);
			// Filtering only needs a selection, so it reuses the same check as showing history.
			FilterHandsByCurrentTableCommand = new RelayCommand(FilterHandsByCurrentTableExecute, CanSelectedHandHistoryBeShown);
			ClearFilterCommand = new RelayCommand(ClearFilterExecute, IsFilterActive);
			HandDetailsCommand = new RelayCommand(HandDetailsExecute, CanSelectedHandDetailsBeShown);
			// Marks changed elsewhere are mirrored onto the matching list item.
			Workflow.EventAggregator.GetEvent<MarkedHands.HandMarked>().Subscribe(markMatchingHand);
			Workflow.EventAggregator.GetEvent<MarkedHands.HandUnmarked>().Subscribe(unmarkMatchingHand);
		}

		/// <summary>
		/// Executes command for removing selected hand
		/// </summary>
		public void RemoveSelectedHandExecute()
		{
			if (SelectedHand == null)
				return;

			// Get next hand to select
			int removedHandIndex = Hands.IndexOf(SelectedHand);
			if (removedHandIndex == -1)
				return;

			// The selection is blocked during removal so that only the reselection below sets it.
			blockHandCollectionChanges = true;
			Hands.RemoveAt(removedHandIndex);
			blockHandCollectionChanges = false;

			if (Hands.Count <= 0)
				return;
			// Keeps the same position, or moves to the new last item. Example: removing index 4 of
			// 5 hands selects index 3 of the remaining 4.
			SelectedHand = Hands[Math.Min(removedHandIndex, Hands.Count - 1)];
		}

		/// <summary>
		/// Executes command for marking selected hand
		/// </summary>
		public void MarkSelectedHandExecute()
		{
			// The item is updated directly, so the flag makes markMatchingHand skip any HandMarked
			// event raised while Mark runs.
			isMarkChangedByUser = true;

			if (SelectedHand != null)
			{
				SelectedHand.IsMarked = true;
				markedHandsProvider.Mark(SelectedHand.Model.Hand);
			}

			isMarkChangedByUser = false;
		}

		/// <summary>
		/// Executes command for unmarking selected hand
		/// </summary>
		public void UnmarkSelectedHandExecute()
		{
			// Same as marking: unmarkMatchingHand skips events raised while Unmark runs.
			isMarkChangedByUser = true;

			if (SelectedHand != null)
			{
				SelectedHand.IsMarked = false;
				markedHandsProvider.Unmark(SelectedHand.Model.Hand);
			}

			isMarkChangedByUser = false;
		}

		/// <summary>
		/// Executes command for showing selected hand history
		/// </summary>
		public void ShowSelectedHandHistoryExecute()
		{
			if (SelectedHand != null)
				Workflow.GetOrThrow<IShowHandHistoryService>().ShowHandHistory(SelectedHand.Model.Hand.HHString, true);
		}

		/// <summary>
		/// Executes command for exporting all hands
		/// </summary>
		public async void ExportAllHandsExecute()
		{
			// Export hands
			if (Hands.Count > 0)
			{
				isTransactionInProgress = true;

				// Filter applied
				if (fullHandList.Count > 0)
				{
					await new ExportHandsHelper().ExportWithDialog(fullHandList.Select(x => x.HandId),
						Workflow.Get<TournamentSummaryRepository>(), false);
				}
				else
				{
					await new ExportHandsHelper().ExportWithDialog(Hands.Select(x => x.Model.Hand),
						Workflow.Get<TournamentSummaryRepository>(), false);
				}

				// This line runs only after the awaited export completes, which re-enables the
				// command.
				isTransactionInProgress = false;
			}
		}

		/// <summary>
		/// Executes command for applying a filter with only hands on the current table
		/// </summary>
		private async void FilterHandsByCurrentTableExecute()
		{
			if (SelectedHand.Model.Hand != null)
			{
				await Hands.ApplyFilter(new ReplayerHandListFilter {
						FilterByTable = true,
						TableFilterHand = SelectedHand.Model.Hand
					});

				// Keep the hand with the same game number if it exists
				if (Hands.Count > 0)
				{
					// The predicate reads SelectedHand before the assignment, so it compares
					// against the hand that was selected before filtering.
					SelectedHand = Hands.FirstOrDefault(x => x.Model.Hand.GameNumber == SelectedHand.Model.Hand.GameNumber) 
					               ?? Hands.FirstOrDefault();
				}

				else
				{
					// The filter is built from the selected hand's table, so an empty result is
					// treated as an error rather than an empty list.
					throw new InvalidOperationException("At least one hand should hit filter");
				}
			}
		}

		/// <summary>
		/// Executes command for clearing the hands filter and showing all hands again
		/// </summary>
		private async void ClearFilterExecute()
		{
			await Hands.ClearFilter();

			// If the collection is empty, FirstOrDefault gives null, which the setter logs and
			// ignores.
			SelectedHand = Hands.FirstOrDefault();
		}

		/// <summary>
		/// Executes command for opening the hand details window
		/// </summary>
        private void HandDetailsExecute()
        {
            //navigate through all hand identifiers
            if (fullHandList.Count > 0 && SelectedHand.Model.Hand.IdInDatabase != 0)
            {
                List<int> handIds = fullHandList.ToList(x => x.HandId);
                int selectedHandIdIndex = handIds.IndexOf(SelectedHand.Model.Hand.IdInDatabase);
                if (selectedHandIdIndex == -1) throw new InvalidOperationException("Selected hand not found in the list");
                // Navigation goes through the ids of the full list and loads the hands through the
                // cache.
                HandPlotService.OpenHandPlotWindow(SelectedHand.Model.Hand, new HandPlotNavigationProviderLazy(handIds, selectedHandIdIndex, new HandsCache()));
                return;
            }

            //get all replayer hands
            var replayerHands = Hands.Select(x => x.Model.Hand).ToList();
            // This lookup matches the Hand instance taken from the items.
            var selectedReplayerHandIndex = replayerHands.IndexOf(SelectedHand.Model.Hand);
            if (selectedReplayerHandIndex == -1) throw new InvalidOperationException("Selected hands not found in the list");
            HandPlotService.OpenHandPlotWindow(SelectedHand.Model.Hand, new HandPlotNavigationProvider(replayerHands, selectedReplayerHandIndex));
        }

        /// <summary>
        /// Method that handles changes in the select hand command
        /// </summary>
        /// <param name="hand">Selected hand</param>
        public void OnSelectedHandChanged(ReplayerHandListItemViewModel hand)
		{
			// A null hand is rejected by the setter, but currentIndex is still reset to -1 below.
			SelectedHand = hand;

			if (hand == null)
			{
				currentIndex = -1;
				return;
			}

			currentIndex = Hands.IndexOf(hand);
		}

		/// <summary>
		/// Notifies subscribers about the selected hand change
		/// </summary>
		private void RaiseSelectedHandChanged()
		{
			// Called only after a non-null value is accepted, so SelectedHand is set here.
			SelectedHandChanged?.Invoke(SelectedHand.Model);
		}

		/// <summary>
		/// Marks the item that matches a hand marked in database
		/// </summary>
		/// <param name="hand">Hand from database</param>
		private void markMatchingHand(Hand hand)
		{
			if (isMarkChangedByUser)
				return;

			ReplayerHandListItemViewModel replayerListItem = findItemByHand(hand);

			if (replayerListItem == null)
				return;

			replayerListItem.IsMarked = true;
		}

		/// <summary>
		/// Unmarks the item that matches a hand unmarked in database
		/// </summary>
		/// <param name="hand">Hand from database</param>
		private void unmarkMatchingHand(Hand hand)
		{
			if (isMarkChangedByUser)
				return;

			ReplayerHandListItemViewModel replayerListItem = findItemByHand(hand);
			if (replayerListItem == null)
				return;

			replayerListItem.IsMarked = false;
		}

		/// <summary>
		/// Returns hand item by specified item model
		/// </summary>
		/// <param name="model">View model</param>
		/// <returns>Item or null</returns>
		private ReplayerHandListItemViewModel findItemByModel(ReplayerHandListItem model)
		{
			return Hands.FirstOrDefault(x => x.Model == model);
		}

		/// <summary>
		/// Returns item that matches specified hand
		/// </summary>
		/// <param name="hand">Hand</param>
		/// <returns>Item or null</returns>
		private ReplayerHandListItemViewModel findItemByHand(Hand hand)
		{
			// Matches on GameNumber and Room, not on reference, because the event's Hand can be a
			// different instance. The first match wins.
			return Hands.FirstOrDefault(x => x.Model.Hand.GameNumber == hand.GameNumber && x.Model.Hand.Room == hand.Room);
		}
		
		/// <summary>
		/// Returns item by hand identifier
		/// </summary>
		/// <param name="handId">Hand identifier</param>
		/// <returns>Found item,</returns>
		private ReplayerHandListItemViewModel findHandById(int handId)
		{
			return Hands.FirstOrDefault(x => x.Model.Hand.IdInDatabase == handId);
		}

		/// <summary>
		/// Assumes CanSelectPreviousHand holds; there is no bounds check before indexing.
		/// </summary>
		public void OnPreviousHand()
		{
			currentIndex--;
			OnSelectedHandChanged(Hands[currentIndex]);
		}
		
		/// <summary>
		/// Assumes CanSelectNextHand holds; there is no bounds check before indexing.
		/// </summary>
		public void OnNextHand()
		{
			currentIndex++;
			OnSelectedHandChanged(Hands[currentIndex]);
		}

		private bool CanSelectedHandNavigationNext()
		{
			return SelectedHand != null && Hands.Count > 1;
		}

		private bool CanSelectedHandBeMarked()
		{
			return SelectedHand != null && !SelectedHand.IsMarked;
		}

		private bool CanSelectedHandBeUnmarked()
		{
			return SelectedHand != null && SelectedHand.IsMarked;
		}

		private bool CanSelectedHandHistoryBeShown()
		{
			return SelectedHand != null;
		}

		private bool CanHandsBeExported()
		{
			return Hands.Count > 0 && !isTransactionInProgress;
		}

		private bool CanSelectNextHand()
		{
			return Hands.Count > currentIndex + 1;
		}
		
		private bool CanSelectPreviousHand()
		{
			return Hands.Count > 0 && currentIndex > 0;
		}
		
		private bool CanSelectedHandDetailsBeShown()
		{
			return Hands.Count > 0 && SelectedHand != null;
		}

		/// <summary>
		/// Check if filter is active
		/// </summary>
		/// <returns>Is filter active</returns>
		private bool IsFilterActive()
		{
			// Hands is checked for null because command checks can run while Hands is null.
			return Hands?.Filter != null;
		}

		/// <summary>
		/// Returns whether specified item hits current filter
		/// </summary>
		/// <param name="x">Item</param>
		/// <returns>Specified item hits current filter</returns>
		private bool DoesItemHitCurrentFilter(ReplayerHandListItemViewModel x)
		{
			return x.Model.Hand.GameNumber == SelectedHand.Model.Hand.GameNumber;
		}
	}
}
