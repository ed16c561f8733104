/*
 * Opens a search-in-list dialog for picking one MultiEntity of type T and returns the dialog's
 * result. Every overload ends in the generic ShowSearchDialog, which builds the view model and the
 * OK/Cancel view and sizes the window.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.Properties;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class SearchMultiEntityDialogService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ShowSearchDialog<T>(string watermark) where T : MultiEntity
        {
            var searchDialogViewModel = new SearchMultiEntityDialogViewModel<T>(watermark, false);
            // The window opens near the mouse while fitting on its monitor, 350 wide, with its
            // height kept between 300 and 700.
            var dialog = new ZenreVex.PopupHudEditor.DialogService().ShowDialog<T>(searchDialogViewModel, new OkCancelDialogView(new SearchInListDialogView()),
                window =>
                {
                    window.SetToOpenNearMouseToFitMonitor();
                    window.MinHeight = 300;
                    window.MaxHeight = 700;

                    window.Width = 350;
                });

            return dialog;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ShowSearchDialog<T>() where T : MultiEntity
        {
            // Uses the localized search text with an ellipsis appended as the watermark.
            return ShowSearchDialog<T>(ZenreVex.Properties.Common.SearchDotted + "...");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.Filter ShowFilterSearchDialog()
        {
            return ShowSearchDialog<ZenreVex.Model.Filter>(ZenreVex.Properties.Common.SearchDotted + "...");
        }
    }
}
