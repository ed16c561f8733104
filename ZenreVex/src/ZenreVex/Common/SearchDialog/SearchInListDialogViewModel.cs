/*
 * View model for a dialog that picks one item from a list by typing a search term. The constructor
 * joins a SearchBoxViewModel to a SearchController that gets its items from GetSearchableItems and
 * reports matches through SearchResultsUpdated, which replaces SearchResults. The arrow-key
 * handlers move SelectedItem through SearchResults while searching, or through Items otherwise,
 * stopping only on entries whose HitsSearchCriteria is true. OK raises DialogSuccess with
 * SelectedItem as DialogResult, and Cancel raises DialogCanceled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchInListDialogViewModel<T> : ObservableObject, ISearchableItemsProvider, IKeyUpDownObserver,
        IDialogViewModel<T>
        where T : ISearchableItem
    {
        private bool _showItems;

        public bool ShowItems
        {
            get => _showItems;
            set => _showItems = value;
        }

        public SearchInListDialogViewModel(string watermark, IEnumerable<T> itemsToSeach, bool showItems = false)
        {
            ShowItems = showItems;
            Items = itemsToSeach.ToObservableCollection();
            // The controller is stored in _searchController inside this same expression, so the
            // results subscription below can use it; it gets this instance as its item provider
            // and the word-by-word hit policy.
            SearchBox = new SearchBoxViewModel(_searchController = new SearchController(this, new SearchHitPolicyWordByWord(), null, 300));
            SearchBox.SearchTextChanged += OnSearchTextChanged;
            SearchBox.Watermark = watermark;
            _searchController.SearchResultsUpdated += OnResultsUpdated;
        }

        private SearchBoxViewModel _searchBox;

        public SearchBoxViewModel SearchBox
        {
            get { return _searchBox; }
            set
            {
                _searchBox = value;
                RaisePropertyChanged(nameof(SearchBox));
            }
        }


        private ObservableCollection<T> _items;

        public ObservableCollection<T> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        private ObservableCollection<T> _searchResults;

        public ObservableCollection<T> SearchResults
        {
            get { return _searchResults; }
            set
            {
                _searchResults = value;
                RaisePropertyChanged(nameof(SearchResults));
            }
        }

        private T _selectedItem;

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Moves to the next matching entry after the current one. For example, with src [a hit, b
        /// miss, c hit] and a selected, b is skipped and c is selected. Nothing happens if there is
        /// no selection, the selection is not in src, or no later hit exists.
        /// </summary>
        public void OnKeyArrowDownDown()
        {
            // The source list must hold the selection, otherwise IndexOf gives -1 and the key does
            // nothing.
            ObservableCollection<T> src = SearchBox.IsSearching ? SearchResults : Items;

            if (SelectedItem != null)
            {
                int idx = src.IndexOf(SelectedItem);

                if (idx != -1)
                {
                    int i = idx + 1;

                    while(i < src.Count)
                    {
                        T item = src[i];
                        
                        if (item.HitsSearchCriteria)
                        {
                            SelectedItem = src[i];
                            break;
                        }

                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the down handler: it scans backward from the entry before the selection down
        /// to index 0.
        /// </summary>
        public void OnKeyArrowUpDown()
        {
            int i;
            ObservableCollection<T> src = SearchBox.IsSearching ? SearchResults : Items;

            if (SelectedItem != null)
            {
                int idx = src.IndexOf(SelectedItem);

                if (idx != -1)
                {
                    i = idx - 1;

                    while (i >= 0)
                    {
                        T item = src[i];

                        if (item.HitsSearchCriteria)
                        {
                            SelectedItem = src[i];
                            break;
                        }

                        i--;
                    }
                }
            }
        }
        
        #region SearchBoxCommands

        /// <summary>
        /// Keeps the selection while it still matches. Otherwise it jumps to the first match in
        /// Items, not in SearchResults. When nothing matches, this gives default, which for
        /// reference types disables OK.
        /// </summary>
        private void OnSearchTextChanged(string text)
        {
            if(SelectedItem == null || ! SelectedItem.HitsSearchCriteria)
                SelectedItem = Items.FirstOrDefault(x => x.HitsSearchCriteria);
        }
        
        #endregion

        #region CancelCommand

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(OnCancelCommand);

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        /// <summary>
        /// The result is whatever is selected at the moment OK fires.
        /// </summary>
        public T DialogResult => SelectedItem;

        private void OnCancelCommand()
        {
            // The event is invoked without a null check, so a handler must be attached before
            // Cancel runs.
            DialogCanceled();
        }

        #endregion

        #region OkCommand

        public ICommand OkCommand => new RelayCommand(OnOkCommand, CanOkCommand);

        private void OnOkCommand()
        {
            DialogSuccess();
        }

        /// <summary>
        /// OK stays disabled until an item is selected.
        /// </summary>
        private bool CanOkCommand()
        {
            return SelectedItem != null;
        }

        #endregion

        #region Search

        /// <summary>
        /// Hands the controller the full Items list, so every search runs over all items rather
        /// than over earlier results.
        /// </summary>
        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return Items.Select(x => x as ISearchableItem);
        }

        private readonly SearchController _searchController;

        private void OnResultsUpdated(List<ISearchableItem> x)
        {
            // The cast to T assumes that every reported item came from GetSearchableItems.
            SearchResults = x.Select(y => (T)y).ToObservableCollection();
        }

        #endregion
    }
}
