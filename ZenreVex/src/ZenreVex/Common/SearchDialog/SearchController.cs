/*
 * Acts as the search box observer. It waits 500 ms after each text change, then scores every
 * provided item with the hit policy and marks hits and priorities on the items. It collects up to
 * MaxResultsCount hits, marks folders that contain hits and raises SearchResultsUpdated with the
 * hit list. The start and complete callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
// ReSharper disable ArrangeRedundantParentheses

namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchController : ISearchBoxObserver
    {
        private int maxResultsCount;
        private readonly ISearchableItemsProvider itemsProvider;
        private readonly ISearchHitPolicy hitPolicy;
        private readonly ISearchableFolder rootSearchableFolder;
        private string currentSearchText;

        public int MaxResultsCount { get => maxResultsCount; set => maxResultsCount = value; }

        public event Action<List<ISearchableItem>> SearchResultsUpdated;

        public void OnSearchStarted()
        {
        }

        public void OnSearchCompleted()
        {
        }

        public void OnSearchedTextChanged(string searchedText)
        {
            // The hit policy lowercases the item text but uses the searched text as given, so it
            // is lowercased here to keep matching case-insensitive.
            searchedText = searchedText.ToLower();
            // Each change starts its own timer and stores the latest text here; a tick whose
            // captured text differs returns. Typing "ab" then "abc" within 500 ms means only the
            // "abc" timer searches.
            currentSearchText = searchedText;
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(500);
            timer.Start();
            timer.Tick += (s, e) =>
            {
                // Makes each timer fire only once.
                timer.IsEnabled = false;
                if (searchedText != currentSearchText)
                    return;

                var count = 0;
                var result = new List<ISearchableItem>();
                foreach (var item in itemsProvider.GetSearchableItems())
                {
                    int priority;
                    // After MaxResultsCount hits, the remaining items are not scored but are still
                    // reset to a miss with priority int.MaxValue, which clears flags left from the
                    // previous search. With MaxResultsCount at 0, every item is a miss.
                    if (count < MaxResultsCount)
                    {
                        priority = hitPolicy.GetHitSearchedTextPriority(item.SearchableText, searchedText);
                    }
                    else
                    {
                        item.HitsSearchCriteria = false;
                        item.SearchPriority = int.MaxValue;
                        continue;
                    }

                    // The policy returns int.MaxValue to mean no hit.
                    item.HitsSearchCriteria = priority != int.MaxValue;
                    item.SearchPriority = priority;
                    if (!item.HitsSearchCriteria) continue;
                    count++;
                    result.Add(item);
                }

                // Runs after all items are flagged, because folder flags are derived from the item
                // flags.
                if (rootSearchableFolder != null)
                {
                    SetHitsSearchedCriteriaToFolderRecursively(rootSearchableFolder);
                }

                SearchResultsUpdated?.Invoke(result);
            };
        }

        /// <summary>
        /// Visits child folders first and returns whether this folder's subtree holds any hit item.
        /// It does not stop at the first hit, so every folder in the tree gets its flag updated.
        /// </summary>
        private bool SetHitsSearchedCriteriaToFolderRecursively(ISearchableFolder searchableFolder)
        {
            bool hasSearchedItems = false;

            foreach (var childFolder in searchableFolder.GetChildSearhableFolders())
            {
                if (!SetHitsSearchedCriteriaToFolderRecursively(childFolder)) continue;
                hasSearchedItems = true;
            }

            searchableFolder.HasSearchHitedItems = hasSearchedItems || searchableFolder
                                                       .GetChildSearchableItems()
                                                       .Any(x => x.HitsSearchCriteria);

            return searchableFolder.HasSearchHitedItems;
        }
    }
}
