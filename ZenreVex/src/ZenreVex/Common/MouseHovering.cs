/*
 * Raises a bubbling MouseHover routed event when the pointer stays over an element for DelayMs
 * milliseconds without a mouse press. Enable subscribes MouseEnter and MouseLeave. MouseEnter
 * wraps the element in a UIContentElementAdapter, hooks PreviewMouseDown and starts a
 * DispatcherTimer tagged with the element. A press while hovering sets
 * MousePressedUntilHoverEvent, and the tick raises the event only if the pointer is still over the
 * element and no press was recorded. The hover flag and adapter are static, so all enabled
 * elements share one pending hover.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using Common.Infrastracture;

namespace ZenreVex.Common
{
    /// <summary>
    /// Добавляет возможность задать делегат(хэндлер), который будет вызван после того как курсор подержится на элементе DelayMs милисекунд
    /// </summary>
    public class MouseHovering
    {
        /// <summary>
        /// Handlers on ancestors also receive this event from descendant elements.
        /// </summary>
        public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent(
            "MouseHover", RoutingStrategy.Bubble, typeof(MouseHoverEventHandler), typeof(MouseHovering));

        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached(
            "Enable", typeof(bool), typeof(bool), new UIPropertyMetadata(false, OnValueChanged));

        /// <summary>
        /// Defaults to 100 ms. It is read on each MouseEnter to build the timer interval, so a
        /// change applies to the next hover.
        /// </summary>
        public static readonly DependencyProperty DelayMsProperty = DependencyProperty.RegisterAttached(
            "DelayMs", typeof(int), typeof(MouseHovering), new UIPropertyMetadata(100));

        /// <summary>
        /// Per-element flag. A press during the hover sets it to true. MouseEnter resets it to
        /// false, and so does a tick that suppressed the event.
        /// </summary>
        public static readonly DependencyProperty MousePressedUntilHoverEventProperty
            = DependencyProperty.RegisterAttached("MousePressedUntilHoverEvent", typeof(bool), typeof(MouseHovering)
                , new PropertyMetadata(false));

        /// <summary>
        /// Supports UIElement and ContentElement. Any other DependencyObject is silently ignored.
        /// </summary>
        public static void AddMouseHoverHandler(DependencyObject d, RoutedEventHandler handler)
        {
            if (d is UIElement)
                ((UIElement)d).AddHandler(MouseHoverEvent, handler);
            else if (d is ContentElement)
                ((ContentElement)d).AddHandler(MouseHoverEvent, handler);
        }

        public static void RemoveMouseHoverHandler(DependencyObject d, RoutedEventHandler handler)
        {
            if (d is UIElement)
                ((UIElement)d).RemoveHandler(MouseHoverEvent, handler);
            else if (d is ContentElement)
                ((FrameworkContentElement)d).RemoveHandler(MouseHoverEvent, handler);
        }

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        public static int GetDelayMs(DependencyObject obj)
        {
            return (int)obj.GetValue(DelayMsProperty);
        }

        public static void SetDelayMs(DependencyObject obj, int value)
        {
            obj.SetValue(DelayMsProperty, value);
        }

        public static bool GetMousePressedUntilHoverEvent(DependencyObject obj)
        {
            return (bool)obj.GetValue(MousePressedUntilHoverEventProperty);
        }

        public static void SetMousePressedUntilHoverEvent(DependencyObject obj, bool value)
        {
            obj.SetValue(MousePressedUntilHoverEventProperty, value);
        }

        /// <summary>
        /// Reads the current Enable value and attaches or detaches the same static handlers. It
        /// throws for types that carry no mouse events.
        /// </summary>
        static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (GetEnable(sender))
            {
                if (sender is UIElement)
                {
                    UIElement element = (UIElement)sender;
                    element.MouseEnter += MouseEnter;
                    element.MouseLeave += MouseLeave;
                }
                else if (sender is ContentElement)
                {
                    ContentElement element = (ContentElement)sender;
                    element.MouseEnter += MouseEnter;
                    element.MouseLeave += MouseLeave;
                }
                else
                    throw new InvalidOperationException(string.Format("Can't add handlers to {0}", sender.GetType()));
            }
            else
            {
                if (sender is UIElement)
                {
                    UIElement element = (UIElement)sender;
                    element.MouseEnter -= MouseEnter;
                    element.MouseLeave -= MouseLeave;
                }
                else if (sender is ContentElement)
                {
                    ContentElement element = (ContentElement)sender;
                    element.MouseEnter -= MouseEnter;
                    element.MouseLeave -= MouseLeave;
                }
                else
                    throw new InvalidOperationException(string.Format("Can't remove handlers to {0}", sender.GetType()));
            }
        }

        /// <summary>
        /// Shared by all elements: any MouseEnter sets it and any MouseLeave clears it.
        /// </summary>
        static bool isMouseHover = false;

        /// <summary>
        /// Holds the adapter for the most recently entered element. A tick whose timer Tag differs
        /// from its Element is ignored.
        /// </summary>
        static UIContentElementAdapter owner;

        static void MouseEnter(object sender, MouseEventArgs e)
        {
            isMouseHover = true;

            if (sender is UIElement)
                owner = new UIContentElementAdapter((UIElement)sender);
            else if (sender is ContentElement)
            {
                owner = new UIContentElementAdapter((ContentElement)sender);
            }
            owner.AddPreviewMouseDown(OnPreviewMouseDown);

            SetMousePressedUntilHoverEvent(owner.Element, false);

            // The Tag records which element started this timer, so ticks from timers of earlier
            // hovers can be recognised.
            DispatcherTimer timer = new DispatcherTimer(
                new TimeSpan(0, 0, 0, 0, GetDelayMs(owner.Element)),
                DispatcherPriority.Send,
                OnTimerTick,
                Application.Current.Dispatcher) { Tag = owner.Element };

            timer.Start();
        }

        static void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press counts only if it comes from the current owner while the pointer is over it.
            // The hook is then removed through the adapter, so one press is enough.
            if (owner != null && Equals(sender, owner.Element) && isMouseHover)
            {
                SetMousePressedUntilHoverEvent((DependencyObject)sender, true);
                owner.RemovePreviewMouseDown(OnPreviewMouseDown);
            }
        }

        static void OnTimerTick(object s, EventArgs e)
        {
            // Each timer is stopped on its first tick, so it fires once.
            DispatcherTimer t = s as DispatcherTimer;
            if (t != null)
                t.Stop();
            else
                return;
            if (owner == null || !t.Tag.Equals(owner.Element))
                return;
            // The press hook is no longer needed once the delay has elapsed.
            owner.RemovePreviewMouseDown(OnPreviewMouseDown);
            if (isMouseHover)
            {
                // Example: with DelayMs 100, a click at 50 ms sets the flag. At 100 ms the event
                // is skipped and the flag is reset instead.
                if (!GetMousePressedUntilHoverEvent(owner.Element))
                    owner.RaiseEvent(new RoutedEventArgs(MouseHoverEvent, owner));
                else
                    SetMousePressedUntilHoverEvent(owner.Element, false);
            }
        }

        static void MouseLeave(object sender, MouseEventArgs e)
        {
            // Only the hover flag is cleared. The owner and the running timer stay, and the later
            // tick finds isMouseHover false and raises nothing.
            isMouseHover = false;
            if (sender is UIElement)
                sender.Cast<UIElement>().PreviewMouseDown -= OnPreviewMouseDown;
            else if (sender is ContentElement)
                ((ContentElement)sender).PreviewMouseDown -= OnPreviewMouseDown;
        }
    }
}
