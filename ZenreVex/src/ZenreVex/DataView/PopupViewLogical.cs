/*
 * Logical element for a popup whose view is a MaterialTabControl styled from the Popup model; its
 * children are added to that control as tab items.
 */
using System;
using System.Windows;
using Common;
using ObteTia;

namespace ZenreVex.DataView
{
    public partial class PopupViewLogical : FrameworkElementLogical
    {
        public Model.Popup Popup { get; set; }

        /// <summary>
        /// Each style is looked up from application resources once per instance, the first time it
        /// is needed.
        /// </summary>
        private readonly Lazy<Style> ManualPopupStyle = new Lazy<Style>(() =>
            (Style)Application.Current.FindResource("ManualPopupStyle"));
        private readonly Lazy<Style> MainPopupTabItemSmallerTabsStyle = new Lazy<Style>(() =>
            (Style)Application.Current.FindResource("MainPopupTabItemSmallerTabsStyle"));
        public override FrameworkElement GetRootView()
        {
            // Tab placement maps TopLeft to Top and LeftTop to Left; any other value places the
            // tabs at the bottom.
            MaterialTabControl result =
                new MaterialTabControl
                {
                    Background = Popup.Background.ToBrush(),
                    TabStripPlacement = Popup.TabsPlacement == Model.PopupTabsPlacement.TopLeft
                                        ? System.Windows.Controls.Dock.Top
                                        : (Popup.TabsPlacement == Model.PopupTabsPlacement.LeftTop
                                            ? System.Windows.Controls.Dock.Left
                                            : System.Windows.Controls.Dock.Bottom),
                    Style = ManualPopupStyle.Value,
                    HeaderBackgroundBrush = Popup.Background.ToBrush()
                };

            // Smaller tabs use a different item style and a 2-unit selection marker.
            if (Popup.IsSmallerTabsSize)
            {
                result.ItemContainerStyle = MainPopupTabItemSmallerTabsStyle.Value;
                result.SelectionMarkerSize = 2;
            }

            return result;
        }

        /// <summary>
        /// rootView is expected to be a TabControl, and each child view is added as one of its
        /// items.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as System.Windows.Controls.TabControl).Items.Add(child);
        }
    }
}
