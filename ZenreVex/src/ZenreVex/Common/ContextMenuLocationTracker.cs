/*
 * Attached behavior for ContextMenu that records where the mouse was, relative to the menu's
 * PlacementTarget, at the moment the menu opens. Setting Enable attaches or detaches the Opened
 * handler, which writes the point into the OpenLocationPoint attached property on the menu itself,
 * so bindings or commands can read it afterward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class ContextMenuLocationTracker
    {
        #region Enable

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(ContextMenuLocationTracker),
                new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var contextMenu = d as ContextMenu;

            if (contextMenu == null)
                return;

            // Only bool values are acted on; false removes the Opened handler that true added.
            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue == false)
                contextMenu.Opened -= ContextMenuLocationTracker_Opened;
            else
                contextMenu.Opened += ContextMenuLocationTracker_Opened;
        }

        #endregion Enable

        #region OpenLocationPoint

        /// <summary>
        /// Stays at (0,0) until the menu has been opened with tracking enabled.
        /// </summary>
        public static readonly DependencyProperty OpenLocationPointProperty =
            DependencyProperty.RegisterAttached("OpenLocationPoint", typeof(System.Windows.Point),
                typeof(ContextMenuLocationTracker),
                new PropertyMetadata(new System.Windows.Point()));

        public static System.Windows.Point GetOpenLocationPoint(DependencyObject obj)
        {
            return (System.Windows.Point)obj.GetValue(OpenLocationPointProperty);
        }

        public static void SetOpenLocationPoint(DependencyObject obj, System.Windows.Point value)
        {
            obj.SetValue(OpenLocationPointProperty, value);
        }

        #endregion OpenLocationPoint

        /// <summary>
        /// Handles Opened for the tracked menu itself; Opened events raised by other elements and
        /// routed to this menu are skipped by the sender check.
        /// </summary>
        private static void ContextMenuLocationTracker_Opened(object sender, RoutedEventArgs e)
        {
            //Don't know a better way to use generic requirments
            if (sender != e.OriginalSource)
                return;

            var contextMenu = e.OriginalSource as ContextMenu;

            if (contextMenu == null)
                return;

            var pos = Mouse.GetPosition(contextMenu.PlacementTarget);

            // For a ScrollViewer target, the point is passed through Shift with the viewer's
            // ContentHorizontalOffset and VerticalOffset, tying it to how far the content is
            // scrolled.
            if (contextMenu.PlacementTarget is ScrollViewer)
            {
                var sv = (ScrollViewer)contextMenu.PlacementTarget;
                pos = pos.Shift(sv.ContentHorizontalOffset, sv.VerticalOffset);
            }

            SetOpenLocationPoint(contextMenu, pos);
        }
    }
}
