/*
 * Publishes the centre of a ScrollViewer's visible region, in content coordinates, as the bindable
 * CenterPoint attached property. Turning IsTrackingEnabled on hooks ScrollChanged. Every scroll or
 * viewport change then recomputes the point from the current offsets and viewport size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class VisibleArea
    {
        public static readonly DependencyProperty IsTrackingEnabledProperty =
            DependencyProperty.RegisterAttached("IsTrackingEnabled", typeof(bool), typeof(VisibleArea),
            new PropertyMetadata(false, IsTrackingEnabledChanged));

        /// <summary>
        /// Stays at (0,0) until the first ScrollChanged that occurs after tracking is enabled.
        /// </summary>
        public static readonly DependencyProperty CenterPointProperty =
          DependencyProperty.RegisterAttached(
            "CenterPoint",
            typeof(Point),
            typeof(VisibleArea),
            new PropertyMetadata(new Point()));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsTrackingEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTrackingEnabledProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsTrackingEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsTrackingEnabledProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point GetCenterPoint(DependencyObject obj)
        {
            return (Point)obj.GetValue(CenterPointProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetCenterPoint(DependencyObject obj, Point value)
        {
            obj.SetValue(CenterPointProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void IsTrackingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true does anything, and targets that are not ScrollViewers are
            // ignored.
            if (!(bool)e.NewValue) return;
            if (d is ScrollViewer)
            {
                var d1 = d;
                var scrollViewer = d as ScrollViewer;
                // Adding half the viewport to the offset gives the centre. With HorizontalOffset
                // 100 and ViewportWidth 400, X is 100 + 200 = 300. Y is worked out the same way
                // from the vertical values.
                scrollViewer.ScrollChanged += (s, e1) => SetCenterPoint(d1, new Point(scrollViewer.HorizontalOffset + scrollViewer.ViewportWidth / 2, scrollViewer.VerticalOffset + scrollViewer.ViewportHeight / 2));
            }
        }
    }
}
