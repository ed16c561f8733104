/*
 * Builds a layout on a WPF DockPanel: GetRootView creates an empty panel, and AddChild appends
 * each child to it in the order the calls arrive.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class DockPanelLogical : FrameworkElementLogical
    {
        #region Методы

        public override FrameworkElement GetRootView()
        {
            return new DockPanel();
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as DockPanel).Children.Add(child);
        }

        #endregion
    }
}
