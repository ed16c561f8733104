/*
 * Raises a bubbling routed event a set number of milliseconds after the mouse leaves an element,
 * but only if the pointer has not come back in the meantime. Adding a handler through
 * AddMouseLeaveDelayedHandler turns on the Enabled attached property. Its change callback
 * subscribes the element's MouseLeave to one shared async handler. That handler waits for the
 * element's DelayMs, checks IsMouseOver and then raises the event on the element.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common.Controls.AttachedEvents
{
    public class MouseLeaveDelayed
    {
        public static readonly RoutedEvent MouseLeaveDelayedEvent;
        public static readonly DependencyProperty DelayMsProperty;
        public static readonly DependencyProperty EnabledProperty;

        static MouseLeaveDelayed()
        {
            MouseLeaveDelayedEvent =
                EventManager.RegisterRoutedEvent("MouseLeaveDelayed", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(MouseLeaveDelayed));
            // Elements that never set DelayMs wait 150 ms.
            DelayMsProperty =
                DependencyProperty.RegisterAttached("DelayMs", typeof(int), typeof(MouseLeaveDelayed), new PropertyMetadata(150));
            EnabledProperty =
                DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(MouseLeaveDelayed), new PropertyMetadata(false, Enabled_OnChanged));
        }

        public static void AddMouseLeaveDelayedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            // Setting Enabled here is what hooks MouseLeave, so declaring a handler in XAML is
            // enough to switch the delay on.
            SetEnabled(d, true);

            if (d is UIElement)
                ((UIElement)d).AddHandler(MouseLeaveDelayedEvent, handler);
            else if (d is ContentElement)
                ((ContentElement)d).AddHandler(MouseLeaveDelayedEvent, handler);
        }
        public static void RemoveMouseLeaveDelayedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            SetEnabled(d, false);
            
            if (d is UIElement)
            {
                ((UIElement) d).RemoveHandler(MouseLeaveDelayedEvent, handler);
            }
            else if (d is ContentElement)
            {
                ((FrameworkContentElement) d).RemoveHandler(MouseLeaveDelayedEvent, handler);
            }
        }

        public static int GetDelayMs(DependencyObject obj)
        {
            return (int)obj.GetValue(DelayMsProperty);
        }
        public static void SetDelayMs(DependencyObject obj, int value)
        {
            obj.SetValue(DelayMsProperty, value);
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }
        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        private static void Enabled_OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // MouseLeave is hooked only when Enabled changes to true on a UIElement. A
                // ContentElement gets no hook, so the event is never raised for it.
                if (e.OldValue != e.NewValue && d is UIElement)
                    ((UIElement)d).MouseLeave += MouseLeaveEventHandler;
            }
        }

        private static async void MouseLeaveEventHandler(object sender, MouseEventArgs e)
        {
            var uiElement = (UIElement)sender;
            // DelayMs is read each time the mouse leaves, so a changed value applies to later
            // leaves. Each leave starts its own separate wait.
            await Task.Delay(GetDelayMs(uiElement));

            // If the pointer re-enters during the wait, nothing is raised. For example, leaving
            // and coming back within 150 ms produces no event.
            if (uiElement.IsMouseOver)
                return;

            uiElement.RaiseEvent(new RoutedEventArgs(MouseLeaveDelayedEvent));
        }
    }
}
