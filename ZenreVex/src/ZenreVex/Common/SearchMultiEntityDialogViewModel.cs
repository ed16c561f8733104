/*
 * View model for a dialog that picks one entity, either from all Items or from the filtered
 * SearchResults. GetSearchableItems hands ItemsToSearch to the search side, and
 * OnSearchDialogItemsRequested replaces SearchResults with the hits it receives. Arrow-key
 * callbacks from the view step SelectedItem through whichever list is active, skipping entries
 * that miss the search criteria. OK and Cancel raise DialogSuccess or DialogCanceled, and
 * DialogResult returns the selected item's model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    public partial class SearchMultiEntityDialogViewModel<T> : ObservableObject
        , ISearchableItemsProvider
        , IKeyUpDownObserver
        , IDialogViewModel<T> where T : MultiEntity
    {
        private SearchController _searchController;
        private SearchBoxViewModel _searchBox;
        private ObservableCollection<MultiEntityViewModel<T>> _items;
        private ObservableCollection<MultiEntityViewModel<T>> _searchResults;
        private MultiEntityViewModel<T> _selectedItem;

        public bool ShowItems { get; set; } = false;

        public ObservableCollection<MultiEntityViewModel<T>> ItemsToSearch { get; set; }

        /// <summary>
        /// Keeps the current selection if it still hits the criteria, otherwise picks the first hit
        /// in Items, or null when nothing hits; the string argument is ignored.
        /// </summary>
        private void SelectFirstHitsCriteria(string _)
        {
            if (SelectedItem != null && SelectedItem.HitsSearchCriteria)
            {
                return;
            }

            SelectedItem = Items.FirstOrDefault(item => item.HitsSearchCriteria);
        }

        public SearchBoxViewModel SearchBox
        {
            get { return _searchBox; }
            set
            {
                _searchBox = value;
                RaisePropertyChanged(nameof(SearchBox));
            }
        }


        public ObservableCollection<MultiEntityViewModel<T>> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged("Items");
            }
        }

        public ObservableCollection<MultiEntityViewModel<T>> SearchResults
        {
            get { return _searchResults; }
            set
            {
                _searchResults = value;
                RaisePropertyChanged("SearchResults");
            }
        }

        public MultiEntityViewModel<T> SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;

                RaisePropertyChanged("SelectedItem");
            }
        }

        public string Watermark { get; set; }

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return ItemsToSearch;
        }

        public void OnKeyArrowDownDown()
        {
            // The active list is SearchResults while a search is running and Items otherwise.
            // Example: with [A hit, B miss, C hit] and A selected, the loop starts at index 1,
            // skips B and selects C; at the last hit, with no selection, or with a selection
            // outside this list, nothing changes.
            ObservableCollection<MultiEntityViewModel<T>> currentCollection = SearchBox.IsSearching ? SearchResults : Items;
            if (SelectedItem != null)
            {
                int selectedItemIdx = currentCollection.IndexOf(SelectedItem);
                if (selectedItemIdx != -1)
                {
                    int startSearchingIdx = selectedItemIdx + 1;

                    for (int i = startSearchingIdx; i < currentCollection.Count; i++)
                    {
                        if (currentCollection[i].HitsSearchCriteria)
                        {
                            SelectedItem = currentCollection[i];
                            return;
                        }
                    }
                }
            }
        }

        public void OnKeyArrowUpDown()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ObservableCollection<MultiEntityViewModel<T>> currentCollection = SearchBox.IsSearching ? SearchResults : Items;

            int selectedItemIdx = currentCollection.IndexOf(SelectedItem);
            if (selectedItemIdx == -1)
            {
                return;
            }

            // Mirror of the down case: from C at index 2 the loop goes to index 1, skips B and
            // selects A; at index 0 the loop does not run.
            int startSearchingIdx = selectedItemIdx - 1;
            for (int i = startSearchingIdx; i >= 0; i--)
            {
                if (currentCollection[i].HitsSearchCriteria)
                {
                    SelectedItem = currentCollection[i];
                    return;
                }
            }
        }

        /// <summary>
        /// A new command instance is created on each read.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(OnCancel);

        /// <summary>
        /// OK is enabled only while something is selected.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(OnSuccess, () => SelectedItem != null);

        public event Action DialogSuccess;
        public event Action DialogCanceled;

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public T DialogResult => SelectedItem?.GetModel();

        private void OnSearchDialogItemsRequested(List<ISearchableItem> searchResults)
        {
            // Cast throws InvalidCastException if a hit is not a MultiEntityViewModel<T>; the
            // collection is replaced, not updated, so bindings receive a new instance.
            SearchResults = searchResults.Cast<MultiEntityViewModel<T>>().ToObservableCollection();
        }

        private void OnCancel()
        {
            DialogCanceled.Invoke();
        }

        private void OnSuccess()
        {
            DialogSuccess.Invoke();
        }
    }
}
