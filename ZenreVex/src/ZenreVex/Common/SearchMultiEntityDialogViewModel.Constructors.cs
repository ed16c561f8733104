using System.Linq;
using Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    public partial class SearchMultiEntityDialogViewModel<T>
    {
        /// <summary>The search among the saved entities of type T: the search box (with the watermark given) finds them
        /// by name word by word and selects the first that fits; showItems lists them all before any search.</summary>
        public SearchMultiEntityDialogViewModel(string watermark, bool showItems)
        {
            Watermark = watermark;
            ShowItems = showItems;
            // The items are taken from the repository once, when the dialog opens. GetOrThrow
            // throws here when no repository of T is registered.
            Items = Workflow.GetOrThrow<Repository<T>>().ListObjects.Select(x => new MultiEntityViewModel<T>(x)).ToObservableCollection();
            ItemsToSearch = Items;
            SearchResults = Enumerable.Empty<MultiEntityViewModel<T>>().ToObservableCollection();
            // A null folder means the items form a flat list. A search keeps at most 300 hits.
            SearchBox = new SearchBoxViewModel(_searchController = new SearchController(this, new SearchHitPolicyWordByWord(), null, 300));
            SearchBox.Watermark = watermark;
            // A text change moves the selection to the first hit. The results list is replaced
            // when the delayed search finishes.
            SearchBox.SearchTextChanged += SelectFirstHitsCriteria;
            _searchController.SearchResultsUpdated += OnSearchDialogItemsRequested;
        }
    }
}
