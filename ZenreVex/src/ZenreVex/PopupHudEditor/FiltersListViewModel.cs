/*
 * Adds filters to the list by letting the user search for one; a cancelled search (null result)
 * adds nothing.
 */
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class FiltersListViewModel : ListViewModel<Filter, MultiEntityViewModel<Filter>>
    {
        public override void OnAddNewItemExecute()
        {
            var profile = SearchMultiEntityDialogService.ShowSearchDialog<Filter>();

            if (profile != null)
                AddItem(new MultiEntityViewModel<Filter>(profile));
        }
    }
}
