/*
 * Passes the given list of filters straight to the base view model.
 */
using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class FiltersListViewModel
    {
        public FiltersListViewModel(List<Filter> model) : base(model)
        {
        }
    }
}
