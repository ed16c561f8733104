/*
 * Exposes the static multi-entity search dialog through ISearchEntityService<T>, so callers can
 * run a search through an injected service.
 */
using System.Windows;
using Common;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.Properties;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class SearchMultiEntityService<T> : ISearchEntityService<T> where T : MultiEntity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Search()
        {
            return SearchMultiEntityDialogService.ShowSearchDialog<T>();
        }
    }
}
