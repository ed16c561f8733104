/*
 * Wraps one child in a WPF TabItem. Header is copied into the tab when GetRootView creates it, and
 * AddChild sets the tab's Content, so a later child replaces an earlier one.
 */
using System.Windows;

namespace ZenreVex.DataView
{
    public class TabItemLogical : FrameworkElementLogical
    {
        #region Методы

        public string Header;

        public override FrameworkElement GetRootView()
        {
            return new System.Windows.Controls.TabItem()
            {
                Header = Header
            };
        }
        
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((System.Windows.Controls.TabItem)rootView).Content = child;
        }
        #endregion
    }
}
