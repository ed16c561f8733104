/*
 * Attached properties for scrolling behaviour. IsScrolledToUp keeps a bindable flag in step with
 * whether a ScrollViewer sits at its top: after EnableScrollingToUpBinding is turned on, each
 * scroll change writes the flag, and setting the flag to true from outside scrolls the viewer to
 * the top. A static flag marks the writes that come from scroll events, so they do not trigger a
 * scroll themselves. UseHorizontalScrolling makes Shift plus the mouse wheel scroll an element's
 * inner ScrollViewer sideways.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Common;

namespace ZenreVex.Common
{
    public class ScrollViewerHelper
    {
        #region Content Dependency Properties

        public static readonly DependencyProperty EnableScrollingToUpBindingProperty = DependencyProperty.RegisterAttached("EnableScrollingToUpBinding", typeof(bool), typeof(ScrollViewerHelper), new PropertyMetadata(false, OnEnableScrollingToUpBindingChanged));

        /// <summary>
        /// Defaults to true, matching a viewer that starts at offset zero.
        /// </summary>
        public static readonly DependencyProperty IsScrolledToUpProperty = DependencyProperty.RegisterAttached("IsScrolledToUp", typeof(bool), typeof(ScrollViewerHelper), new PropertyMetadata(true, ScrollToTop));

        #endregion

        #region Private static fields

        /// <summary>
        /// Shared by every ScrollViewer. It is true only while OnScrollChanged writes
        /// IsScrolledToUp, so ScrollToTop can tell that write apart from an outside one.
        /// </summary>
        private static bool _scrolledByUser;

        #endregion

        public static bool GetEnableScrollingToUpBinding(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableScrollingToUpBindingProperty);
        }

        public static void SetEnableScrollingToUpBinding(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableScrollingToUpBindingProperty, value);
        }

        public static bool GetIsScrolledToUp(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsScrolledToUpProperty);
        }

        public static void SetIsScrolledToUp(DependencyObject obj, bool value)
        {
            obj.SetValue(IsScrolledToUpProperty, value);
        }

        /// <summary>
        /// This runs only when the value actually changes. An outside change from false to true
        /// scrolls the viewer, while the same change coming from OnScrollChanged does nothing.
        /// </summary>
        private static void ScrollToTop(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && !_scrolledByUser)
                ((ScrollViewer)sender).ScrollToTop();
        }

        private static void OnEnableScrollingToUpBindingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                ((ScrollViewer)sender).ScrollChanged += OnScrollChanged;
        }

        /// <summary>
        /// The order of steps matters: the flag is raised before the write and cleared after it,
        /// which keeps the property callback from scrolling. The offset counts as top when
        /// IsAlmostZero passes with a tolerance of 1e-05.
        /// </summary>
        private static void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            _scrolledByUser = true;
            var scrollViewer = (ScrollViewer)sender;
            SetIsScrolledToUp(scrollViewer, scrollViewer.VerticalOffset.IsAlmostZero(1e-05));
            _scrolledByUser = false;
        }

        public static void SetUseHorizontalScrolling(ItemsControl element, bool value)
        {
            element.SetValue(UseHorizontalScrollingProperty, value);
        }

        public static bool GetUseHorizontalScrolling(ItemsControl element)
        {
            return (bool)element.GetValue(UseHorizontalScrollingProperty);
        }

        /// <summary>
        /// Registered with the other attached properties. Its callback throws for any target that
        /// is not a FrameworkElement.
        /// </summary>
        public static readonly DependencyProperty UseHorizontalScrollingProperty =
            DependencyProperty.RegisterAttached("UseHorizontalScrolling", typeof(bool), typeof(ScrollViewerHelper),
                new UIPropertyMetadata(false, HookUpHorizontalScrollingPropertyChanged));

        /// <summary>
        /// A wheel handler is added on every change of the value, including a change to false.
        /// </summary>
        private static void HookUpHorizontalScrollingPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var senderAsSpecificType = dependencyObject as FrameworkElement;
            if (senderAsSpecificType == null)
            {
                throw new ArgumentException("Element is not an FrameworkElement");
            }
            senderAsSpecificType.PreviewMouseWheel += (sender, args) =>
            {
                // Only Shift held on its own qualifies; Shift combined with Ctrl or Alt leaves the
                // wheel event untouched.
                if (Keyboard.Modifiers != ModifierKeys.Shift) return;
                // The ScrollViewer is looked up through FindChild on every wheel event. If none is
                // found, the event passes on unhandled.
                var scrollViewer = senderAsSpecificType.FindChild<ScrollViewer>();
                if (scrollViewer == null) return;
                // A negative delta (wheel turned toward the user) moves one line to the right, and
                // a positive delta moves one line to the left.
                if (args.Delta < 0)
                {
                    scrollViewer.LineRight();
                }
                else
                {
                    scrollViewer.LineLeft();
                }
                // Marking the event handled stops the ScrollViewer's normal vertical wheel
                // scrolling for this turn.
                args.Handled = true;
            };
        }
    }
}
