/*
 * Opens a player's statistics popup as a topmost window and builds its tab pages from a logical
 * tree. OpenMainPopup wraps a MainPopupLogical in a PopupWindowLogical, uses that wrapper's root
 * view as the window, and attaches the logical object and per-window settings to it. It then calls
 * InitializePopup, which creates the tab control, one tab item per logical child, and each tab's
 * page root. Only the chosen first tab is built at once; the other pages' children are queued on
 * the dispatcher at background priority. Later, switching tabs builds any children that are still
 * not initialized.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class ManualPopupHelper
    {
        /// <summary>
        /// Runs on every tab selection change. It reads the logical object attached to the selected
        /// tab item and takes its first child as a stat page. It then schedules a build of that
        /// page's uninitialized children at normal priority, so pages whose background builds have
        /// not run yet are completed on demand. A null tab or stat page does nothing.
        /// </summary>
        private static void FindAndBuildStatPage(TabItem tabitem)
        {
            if (tabitem != null)
            {
                var statPageLogical = ManualTreeHelper.GetLogicalView(tabitem).FirstChild.Cast<StatPageViewLogical>();
                if (statPageLogical != null)
                {
                    // Content holds the page root view that InitializePopup added to the tab item.
                    var statPageRootView = (FrameworkElement)tabitem.Content;
                    DispatcherHelper.Invoke(() =>
                    {
                        ManualTreeHelper.BuildNotInitializedChildren(statPageRootView, statPageLogical, null);
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Window OpenMainPopup(StatisticsViewData data, StatisticsViewContext context, Model.PopupProfile popupProfile, int firstSelectedTabIndex = 0)
        {
            // With no stat pages, no window is created and null is returned, so callers must
            // handle a null result.
            if (popupProfile.Popup.StatPages.Count == 0)
            {
                LogSessions.Main.LogWarning("Trying to open popup with StatPages.Count == 0");
                return null;
            }

            var popupViewLogical = new MainPopupLogical(data, context, popupProfile);
            PopupWindowLogical popup = new PopupWindowLogical(popupViewLogical)
                                                                {
                                                                    PinOnMoved = false
                                                                };
            // ToForceGCOnClosed receives GCHelper.CollectAndLog, and the window it returns is used
            // from here on.
            var window = ((System.Windows.Window)popup.GetRootView()).ToForceGCOnClosed(GCHelper.CollectAndLog);

            window.Title = data.Nickname;

            // The window becomes the popup's RootView and carries the popup as its logical view,
            // so InitializePopup can add the tab control to it through the popup's AddChild.
            popup.RootView = window;
            ManualTreeHelper.SetLogicalView(window, popup);

            SaveNotesInWindowHelper.SetEnabled(window, true);

            SaveNotesInWindowHelper.SetPlayer(window, data.Psd.Player);

            global::Common.WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, -50, -75);

            PopupHelper.SetIsMainPopup(window, true);

            PopupHelper.SetPlayer(window, data.Player);

            // The first tab is built here, before Show, so its content is ready when the window
            // appears.
            InitializePopup(window, popup, popupViewLogical, firstSelectedTabIndex);

            window.Topmost = true;

            window.Show();
            return window;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FrameworkElement InitializePopup(FrameworkElement parentView, FrameworkElementLogical parentViewLogical, FrameworkElementLogical popupViewLogical, int firstSelectedTabIndex = 0)
        {
            // Only the tab control view is created and attached to the window here; building its
            // contents happens in the steps below.
            var tabcontrol = ManualTreeHelper.AddRootViewToParent(popupViewLogical, parentView, parentViewLogical);
            //--------------------------------------------------------------------
            var popupTabControl = (TabControl)tabcontrol;
            // The handler reads SelectedItem at the time of each change, so it always builds the
            // tab that is current.
            popupTabControl.SelectionChanged += (s, e) => FindAndBuildStatPage(popupTabControl.SelectedItem.Cast<TabItem>());

            //--------------------------------------------------------------------
            foreach (var child in popupViewLogical.Children)
            {
                // Each logical child becomes a tab item view, and its first child becomes the
                // tab's content root. Only root views are created in this loop; page contents are
                // left for BuildVisualTree.
                var tabitemView = ManualTreeHelper.AddRootViewToParent(child, tabcontrol, popupViewLogical);
                if (child.FirstChild != null)
                    ManualTreeHelper.AddRootViewToParent(child.FirstChild, tabitemView, child);
            }

            //--------------------------------------------------------------------
            var tabitemLogical = popupViewLogical.Children[firstSelectedTabIndex];
            // firstSelectedTabIndex must be a valid index into both the logical children and the
            // tab items. For example, 0 builds the first tab's page synchronously with no
            // cancellation condition.
            ManualTreeHelper.BuildVisualTree(tabcontrol.Cast<ItemsControl>().Items[firstSelectedTabIndex] as FrameworkElement, tabitemLogical.FirstChild, null);
            for (int i = 0; i < popupViewLogical.Children.Count; i++)
            {
                if (i != firstSelectedTabIndex)
                {
                    var statPageLogical = popupViewLogical.Children[i].FirstChild.Cast<StatPageViewLogical>();
                    // The Items.Count check skips logical children that have no matching tab item.
                    if ((statPageLogical != null) && (popupTabControl.Items.Count > i))
                    {
                        var tabitemView = popupTabControl.Items[i].Cast<TabItem>().Content.Cast<FrameworkElement>();
                        // Each child of a non-selected page is queued as its own background
                        // dispatcher item, so the UI keeps responding while the pages fill in.
                        // Children that are already built here are then skipped by
                        // FindAndBuildStatPage, because it only builds uninitialized children.
                        foreach (var child in statPageLogical.Children)
                            DispatcherHelper.Invoke(() =>
                            {
                                ManualTreeHelper.BuildVisualTree(tabitemView, child, null);
                            }, System.Windows.Threading.DispatcherPriority.Background);
                    }
                }
            }

            return tabcontrol;
        }

    }
}
