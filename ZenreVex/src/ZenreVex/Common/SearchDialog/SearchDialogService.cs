/*
 * Opens a modal search-in-list dialog over the given items and returns the item the dialog service
 * yields, with an optional callback to style the window.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchDialogService<T> where T : class, ISearchableItem
    {
        public static T ShowSearchDialog(string watermark, IEnumerable<T> itemsToSearch, Action<System.Windows.Window> applyStyleToWnd = null)
        {
            // The view gets a 12-unit margin on every side.
            var arg = new DialogService().ShowDialog<T>(new SearchInListDialogViewModel<T>(watermark, itemsToSearch, false),
                new SearchInListDialogView().WithMargin(12, 12, 12, 12), applyStyleToWnd);
            return arg;
        }
    }
}
