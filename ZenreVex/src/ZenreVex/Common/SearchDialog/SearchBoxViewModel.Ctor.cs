/*
 * Keeps the observer the search box notifies; SearchMultiEntityDialogViewModel passes a
 * SearchController.
 */
namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchBoxViewModel
    {
        public SearchBoxViewModel(ISearchBoxObserver searchBoxObserver)
        {
            this.searchBoxObserver = searchBoxObserver;
        }
    }
}
