/*
 * Attached property that links an IVerticalScrollingObserver to a ScrollViewer: either the element
 * itself or the one FindChild returns from it. After that, each downward scroll passes the extent
 * height, vertical offset and viewport height to whichever observer is set on the element at that
 * moment.
 */
namespace ZenreVex.DataView
{
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using global::Common;

    public class ScrollingObserverHelper
    {
        public static readonly DependencyProperty VerticalScrollingObserverProperty
            = DependencyProperty.RegisterAttached(
                "VerticalScrollingObserver",
                typeof(IVerticalScrollingObserver),
                typeof(ScrollingObserverHelper),
                new PropertyMetadata(null, OnVerticalScrollingObserverAttached));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IVerticalScrollingObserver GetVerticalScrollingObserver(DependencyObject obj)
        {
            return (IVerticalScrollingObserver)obj.GetValue(VerticalScrollingObserverProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetVerticalScrollingObserver(DependencyObject obj, IVerticalScrollingObserver value)
        {
            obj.SetValue(VerticalScrollingObserverProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnVerticalScrollingObserverAttached(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DependencyObject dependencyObject = d;
            if (e.NewValue == null)
                return;
            // If d is neither a ScrollViewer nor a FrameworkElement, the cast throws; if no child
            // ScrollViewer is found, nothing is wired.
            var scrollViewer = dependencyObject as ScrollViewer ?? ((FrameworkElement)dependencyObject).FindChild<ScrollViewer>();
            if (scrollViewer == null)
                return;
            // Each non-null assignment adds one more handler to the same ScrollViewer.
            scrollViewer.ScrollChanged += (s, e1) =>
            {
                // Only a positive VerticalChange (scrolling down) is reported. Upward scrolls, and
                // changes that move nothing vertically, give 0 or less and are skipped.
                if (e1.VerticalChange <= 0)
                    return;
                // The observer is read again when the event fires, so replacing it later takes
                // effect without rewiring.
                GetVerticalScrollingObserver(d).OnVerticalScroll(scrollViewer.ExtentHeight, scrollViewer.VerticalOffset, scrollViewer.ViewportHeight);
            };
        }
    }
}
