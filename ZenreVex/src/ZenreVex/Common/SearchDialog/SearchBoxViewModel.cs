/*
 * Turns search box text changes into search start, end and text notifications for an observer, and
 * exposes the searching state for binding. Text going from blank to non-blank starts a search and
 * sets IsSearching. Non-blank to blank completes it and clears IsSearching. Text changes are
 * passed to the observer and to SearchTextChanged only while a search is active.
 */
using System;
using Common;
// ReSharper disable ArrangeRedundantParentheses

namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchBoxViewModel : ObservableObject
    {
        private readonly ISearchBoxObserver searchBoxObserver;
        private string watermark;
        private bool isSearching;
        private string searchedText;

        /// <summary>
        /// Starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<string> SearchTextChanged = _ => { };
        
        public string Watermark
        {
            get => watermark;
            set
            {
                watermark = value; 
                RaisePropertyChanged(nameof(Watermark));
            }
        }

        public bool IsSearching
        {
            get => isSearching;
            set
            {
                isSearching = value; 
                RaisePropertyChanged(nameof(IsSearching));
            }
        }

        public string SearchedText
        {
            get => searchedText;
            set
            {
                // Whitespace-only text counts as blank: "" to "a" starts a search, "a" to "  "
                // completes it, and "a" to "ab" does neither.
                if (String.IsNullOrWhiteSpace(searchedText) && !String.IsNullOrWhiteSpace(value))
                    StartSearch();
                else if (!String.IsNullOrWhiteSpace(searchedText) && String.IsNullOrWhiteSpace(value))
                    CompleteSearch();

                // Runs after the start/complete check, so the first non-blank text is forwarded
                // because IsSearching is already true, while clearing the text is not forwarded
                // because IsSearching is already false.
                if (searchedText != value)
                    NotifySearchedTextChanged(value);

                searchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        private void StartSearch()
        {
            searchBoxObserver.OnSearchStarted();
            IsSearching = true;
        }

        private void CompleteSearch()
        {
            searchBoxObserver.OnSearchCompleted();
            IsSearching = false;
        }

        private void NotifySearchedTextChanged(string text)
        {
            if (!IsSearching)
                return;

            searchBoxObserver.OnSearchedTextChanged(text);
            SearchTextChanged(text);
        }
    }
}
