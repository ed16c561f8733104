/*
 * Receives a search box's notices: search started, search completed, searched text changed.
 */
namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchBoxObserver
    {
        void OnSearchStarted();

        void OnSearchCompleted();

        void OnSearchedTextChanged(string searchedText);
    }
}
