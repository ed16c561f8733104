/*
 * Drives mouse drags through attached properties. Changing Enabled or SubsribeOnPreviewEvents
 * rewires the down, move and up handlers. A press with an allowed button stores a DragState on the
 * element and may capture the mouse. Each move turns the change in screen position into a step,
 * which Move applies to the window or the margin, and the step actually taken is added to the
 * drag's position and total. Releasing that button, or a move that finds it no longer pressed,
 * ends the drag and raises Moved with the total unless the steps were already raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// Lets the user drag an element (a HUD part inside its table window, a popup window) with the mouse.
    /// Set Enabled and the buttons that move it; ContainerType says what moves: the window that holds the element,
    /// the element inside its parent (its margin), or the element kept inside its parent. Condition, when set, must
    /// hold for a drag to start. Moved tells the distance moved: at each step (PublishBoolEventContinuosly) or once
    /// when the button is released.
    /// </summary>
    public static class MovingHelper
    {
        /// <summary>
        /// Window moves the element's window. Parent shifts the element's own margin with no
        /// limits. DirectChildConstrained shifts the margin but keeps the element within its
        /// parent's actual size. Any other value is treated like Parent.
        /// </summary>
        public enum ContainerTypes
        {
            Window,
            Parent,
            DirectChildConstrained
        }

        public class MovedEventArgs : RoutedEventArgs
        {
            public MovedEventArgs(RoutedEvent routedEvent, object source, Point delta) : base(routedEvent, source)
            {
                Delta = delta;
            }

            /// <summary>The distance moved, in WPF units.</summary>
            public Point Delta { get; }
        }

        public delegate void MovedEventHandler(object sender, MovedEventArgs e);

        /// <summary>
        /// With Direct routing, Moved reaches only handlers on the dragged element itself, so they
        /// must be added there through AddMovedHandler.
        /// </summary>
        public static readonly RoutedEvent MovedEvent = EventManager.RegisterRoutedEvent(
            "Moved", RoutingStrategy.Direct, typeof(MovedEventHandler), typeof(MovingHelper));

        /// <summary>
        /// Any change rewires the mouse handlers, and false leaves none attached.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false, OnSubscriptionChanged));

        public static readonly DependencyProperty MoveByLeftMouseProperty = DependencyProperty.RegisterAttached(
            "MoveByLeftMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty MoveByRightMouseProperty = DependencyProperty.RegisterAttached(
            "MoveByRightMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty ContainerTypeProperty = DependencyProperty.RegisterAttached(
            "ContainerType", typeof(ContainerTypes), typeof(MovingHelper), new PropertyMetadata(ContainerTypes.Window));

        /// <summary>
        /// A null condition allows every drag. The condition is asked once per press, not during
        /// the drag.
        /// </summary>
        public static readonly DependencyProperty ConditionProperty = DependencyProperty.RegisterAttached(
            "Condition", typeof(Func<bool>), typeof(MovingHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty AllowCaptureMouseProperty = DependencyProperty.RegisterAttached(
            "AllowCaptureMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(true));

        /// <summary>
        /// Any change also rewires the handlers, switching between the tunnelling Preview events
        /// and the bubbling ones.
        /// </summary>
        public static readonly DependencyProperty SubsribeOnPreviewEventsProperty = DependencyProperty.RegisterAttached(
            "SubsribeOnPreviewEvents", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false, OnSubscriptionChanged));

        /// <summary>
        /// When true, Moved carries each step as it is taken, and no total is raised at the end.
        /// </summary>
        public static readonly DependencyProperty PublishBoolEventContinuoslyProperty = DependencyProperty.RegisterAttached(
            "PublishBoolEventContinuosly", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        /// <summary>
        /// Private, per-element state; its presence means a drag is under way.
        /// </summary>
        private static readonly DependencyProperty DragProperty = DependencyProperty.RegisterAttached(
            "Drag", typeof(DragState), typeof(MovingHelper), new PropertyMetadata(null));

        public static void SetEnabled(UIElement element, bool enabled) => element.SetValue(EnabledProperty, enabled);

        public static bool GetEnabled(UIElement element) => (bool)element.GetValue(EnabledProperty);

        public static void SetMoveByLeftMouse(UIElement element, bool enabled) => element.SetValue(MoveByLeftMouseProperty, enabled);

        public static bool GetMoveByLeftMouse(UIElement element) => (bool)element.GetValue(MoveByLeftMouseProperty);

        public static void SetMoveByRightMouse(UIElement element, bool enabled) => element.SetValue(MoveByRightMouseProperty, enabled);

        public static bool GetMoveByRightMouse(UIElement element) => (bool)element.GetValue(MoveByRightMouseProperty);

        public static void SetContainerType(UIElement element, ContainerTypes type) => element.SetValue(ContainerTypeProperty, type);

        public static ContainerTypes GetContainerType(UIElement element) => (ContainerTypes)element.GetValue(ContainerTypeProperty);

        public static void SetCondition(UIElement element, Func<bool> condition) => element.SetValue(ConditionProperty, condition);

        public static Func<bool> GetCondition(UIElement element) => (Func<bool>)element.GetValue(ConditionProperty);

        public static void SetAllowCaptureMouse(UIElement element, bool allow) => element.SetValue(AllowCaptureMouseProperty, allow);

        public static bool GetAllowCaptureMouse(UIElement element) => (bool)element.GetValue(AllowCaptureMouseProperty);

        public static void SetSubsribeOnPreviewEvents(UIElement element, bool preview) => element.SetValue(SubsribeOnPreviewEventsProperty, preview);

        public static bool GetSubsribeOnPreviewEvents(UIElement element) => (bool)element.GetValue(SubsribeOnPreviewEventsProperty);

        public static void SetPublishBoolEventContinuosly(UIElement element, bool publish) => element.SetValue(PublishBoolEventContinuoslyProperty, publish);

        public static bool GetPublishBoolEventContinuosly(UIElement element) => (bool)element.GetValue(PublishBoolEventContinuoslyProperty);

        public static void AddMovedHandler(UIElement element, MovedEventHandler handler) => element.AddHandler(MovedEvent, handler);

        public static void RemoveMovedHandler(UIElement element, MovedEventHandler handler) => element.RemoveHandler(MovedEvent, handler);

        /// <summary>The window is dragged with the left button (or no longer, with false).</summary>
        public static T ToMoveWindowByLeftMouse<T>(this T window, bool enabled = true) where T : Window
        {
            // Enabled is always set to true, so passing false only clears the button flag, and the
            // handlers stay attached.
            SetContainerType(window, ContainerTypes.Window);
            SetMoveByLeftMouse(window, enabled);
            SetEnabled(window, true);
            return window;
        }

        /// <summary>The window is dragged with the right button (or no longer, with false).</summary>
        public static T ToMoveByRightMouse<T>(this T window, bool enabled = true) where T : Window
        {
            SetContainerType(window, ContainerTypes.Window);
            SetMoveByRightMouse(window, enabled);
            SetEnabled(window, true);
            return window;
        }

        private static void OnSubscriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element)) return;
            // All six possible handlers are removed first, so repeated changes never attach a
            // handler twice and switching the preview mode leaves no old subscription. Removing a
            // handler that was never added does nothing.
            element.RemoveHandler(UIElement.MouseDownEvent, (MouseButtonEventHandler)OnMouseDown);
            element.RemoveHandler(UIElement.PreviewMouseDownEvent, (MouseButtonEventHandler)OnMouseDown);
            element.RemoveHandler(UIElement.MouseMoveEvent, (MouseEventHandler)OnMouseMove);
            element.RemoveHandler(UIElement.PreviewMouseMoveEvent, (MouseEventHandler)OnMouseMove);
            element.RemoveHandler(UIElement.MouseUpEvent, (MouseButtonEventHandler)OnMouseUp);
            element.RemoveHandler(UIElement.PreviewMouseUpEvent, (MouseButtonEventHandler)OnMouseUp);
            if (!GetEnabled(element)) return;
            var preview = GetSubsribeOnPreviewEvents(element);
            // handledEventsToo is true, so the drag still starts and follows the mouse when a
            // child control has already handled the mouse event.
            element.AddHandler(preview ? UIElement.PreviewMouseDownEvent : UIElement.MouseDownEvent, (MouseButtonEventHandler)OnMouseDown, true);
            element.AddHandler(preview ? UIElement.PreviewMouseMoveEvent : UIElement.MouseMoveEvent, (MouseEventHandler)OnMouseMove, true);
            element.AddHandler(preview ? UIElement.PreviewMouseUpEvent : UIElement.MouseUpEvent, (MouseButtonEventHandler)OnMouseUp, true);
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            // && binds tighter than ||, so the left button counts only with MoveByLeftMouse and
            // the right button only with MoveByRightMouse. Any other button never starts a drag.
            var byButton = e.ChangedButton == MouseButton.Left && GetMoveByLeftMouse(element) ||
                           e.ChangedButton == MouseButton.Right && GetMoveByRightMouse(element);
            // "== false" lets a null condition through, since null?.Invoke() is null; only an
            // explicit false blocks the drag.
            if (!byButton || GetCondition(element)?.Invoke() == false) return;
            element.SetValue(DragProperty, new DragState(e.ChangedButton, ScreenPosition(element, e)));
            if (GetAllowCaptureMouse(element))
                element.CaptureMouse();
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            if (!(element.GetValue(DragProperty) is DragState drag)) return;
            // When the button is released where the element gets no MouseUp, for example without
            // capture, this check ends the drag on the next move instead.
            var pressed = drag.Button == MouseButton.Left ? e.LeftButton : e.RightButton;
            if (pressed != MouseButtonState.Pressed)
            {
                EndDrag(element, drag);
                return;
            }
            var position = ScreenPosition(element, e);
            var step = new Point(position.X - drag.Last.X, position.Y - drag.Last.Y);
            // A zero step is skipped, so no empty Moved event is raised during continuous
            // publishing.
            if (step.X == 0 && step.Y == 0) return;
            // Move may shorten the step at the parent's edges, and Last advances only by the step
            // taken. For example, with Last.X at 100 and the pointer at 130, if only 10 is taken
            // Last.X becomes 110, and a later move to 135 asks for 25. The element therefore
            // follows again only once the pointer comes back past Last.
            step = Move(element, step);
            drag.Last = new Point(drag.Last.X + step.X, drag.Last.Y + step.Y);
            drag.Total = new Point(drag.Total.X + step.X, drag.Total.Y + step.Y);
            if (GetPublishBoolEventContinuosly(element))
                element.RaiseEvent(new MovedEventArgs(MovedEvent, element, step));
        }

        private static void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            if (element.GetValue(DragProperty) is DragState drag && drag.Button == e.ChangedButton)
            {
                // Only a drag that moved marks the release handled, so a press and release with no
                // movement still reaches other handlers as an ordinary click.
                if (drag.Total.X != 0 || drag.Total.Y != 0)
                    e.Handled = true;
                EndDrag(element, drag);
            }
        }

        private static void EndDrag(UIElement element, DragState drag)
        {
            element.ClearValue(DragProperty);
            // The check is needed because capture may never have been taken (AllowCaptureMouse
            // false) or may already be lost.
            if (element.IsMouseCaptured)
                element.ReleaseMouseCapture();
            // With continuous publishing the steps were raised already, and a drag whose total is
            // zero raises nothing.
            if (!GetPublishBoolEventContinuosly(element) && (drag.Total.X != 0 || drag.Total.Y != 0))
                element.RaiseEvent(new MovedEventArgs(MovedEvent, element, drag.Total));
        }

        /// <summary>Moves what the element's container type says by the step; returns the step taken (less when constrained).</summary>
        private static Point Move(UIElement element, Point step)
        {
            switch (GetContainerType(element))
            {
                case ContainerTypes.Window:
                    var window = element as Window ?? Window.GetWindow(element);
                    if (window != null)
                    {
                        window.Left += step.X;
                        window.Top += step.Y;
                    }
                    return step;
                case ContainerTypes.DirectChildConstrained:
                    // Without a FrameworkElement parent nothing moves, but the full step is still
                    // returned and counted.
                    if (element is FrameworkElement child && ParentOf(child) is FrameworkElement parent)
                    {
                        // Each new margin is clamped to the range from 0 to the parent's size
                        // minus the child's. For example, with a parent 300 wide, a child 100
                        // wide, a left margin of 180 and a step of +50, the new margin is 200 and
                        // the step taken becomes 20. A child wider than its parent is held at 0.
                        var left = Math.Max(0, Math.Min(parent.ActualWidth - child.ActualWidth, child.Margin.Left + step.X));
                        var top = Math.Max(0, Math.Min(parent.ActualHeight - child.ActualHeight, child.Margin.Top + step.Y));
                        step = new Point(left - child.Margin.Left, top - child.Margin.Top);
                        child.Margin = new Thickness(left, top, child.Margin.Right, child.Margin.Bottom);
                    }
                    return step;
                default:
                    if (element is FrameworkElement moved)
                        moved.ShiftMargin(step.X, step.Y);
                    return step;
            }
        }

        private static DependencyObject ParentOf(FrameworkElement element)
        {
            return element.Parent ?? System.Windows.Media.VisualTreeHelper.GetParent(element);
        }

        /// <summary>The mouse position on the screen in WPF units, so that moving the window under the mouse does not change it.</summary>
        private static Point ScreenPosition(UIElement element, MouseEventArgs e)
        {
            var position = e.GetPosition(element);
            var source = PresentationSource.FromVisual(element);
            // When the element has no presentation source or composition target, the position
            // stays relative to the element.
            if (source?.CompositionTarget == null) return position;
            // PointToScreen gives device pixels, and TransformFromDevice converts them to WPF
            // units; for example, at 150% scaling 300 pixels become 200.
            return source.CompositionTarget.TransformFromDevice.Transform(element.PointToScreen(position));
        }

        /// <summary>
        /// Mutable so that each move updates the drag in place. Last is the screen position the
        /// element has been moved to, and Total is the sum of the steps taken.
        /// </summary>
        private class DragState
        {
            public DragState(MouseButton button, Point start)
            {
                Button = button;
                Last = start;
            }

            public MouseButton Button { get; }

            public Point Last { get; set; }

            public Point Total { get; set; }
        }
    }
}
