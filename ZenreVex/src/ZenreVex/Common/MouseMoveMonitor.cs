/*
 * Watches an element's mouse moves through attached properties. SetToMonitorMouseMove resets the
 * state and hooks the handler, the first move stores a screen point, and a later move far enough
 * from it sets MouseMovedOnce and unhooks.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>Tells whether the mouse has moved over an element since it was put under watch (a popup opened under
    /// the mouse closes on a click only while the mouse has not moved).</summary>
    public static class MouseMoveMonitor
    {
        public static readonly DependencyProperty MouseMovedOnceProperty =
            DependencyProperty.RegisterAttached("MouseMovedOnce", typeof(bool), typeof(MouseMoveMonitor), new PropertyMetadata(false));

        private static readonly DependencyProperty FirstPositionProperty =
            DependencyProperty.RegisterAttached("FirstPosition", typeof(Point?), typeof(MouseMoveMonitor), new PropertyMetadata(null));

        public static bool GetMouseMovedOnce(DependencyObject element)
        {
            return (bool)element.GetValue(MouseMovedOnceProperty);
        }

        public static void SetToMonitorMouseMove(UIElement element, bool monitor)
        {
            // Unhooking first keeps repeated calls from attaching the handler twice, and the reset
            // makes each new watch start unmoved.
            element.MouseMove -= OnMouseMove;
            element.SetValue(FirstPositionProperty, null);
            element.SetValue(MouseMovedOnceProperty, false);
            if (monitor)
                element.MouseMove += OnMouseMove;
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var position = element.PointToScreen(e.GetPosition(element));
            var first = (Point?)element.GetValue(FirstPositionProperty);
            // The first move only records the screen point that later moves are measured from.
            if (first == null)
            {
                element.SetValue(FirstPositionProperty, position);
                return;
            }

            // A move counts once it reaches the system drag distance on either axis; the handler
            // then unhooks itself, so the flag stays true until the next SetToMonitorMouseMove.
            if (Math.Abs(position.X - first.Value.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(position.Y - first.Value.Y) >= SystemParameters.MinimumVerticalDragDistance)
            {
                element.SetValue(MouseMovedOnceProperty, true);
                element.MouseMove -= OnMouseMove;
            }
        }
    }
}
