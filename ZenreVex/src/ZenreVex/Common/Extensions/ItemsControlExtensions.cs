using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZenreVex.Common.Extensions
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Scrolls scrollviewer under itemsControl and scrolls it so that the item is in the center of the viewer
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="item"></param>
        public static void ScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            // Scroll immediately if possible 
            if (!itemsControl.TryScrollToCenterOfView(item))
            {
                // Otherwise wait until everything is loaded, then scroll 
                if (itemsControl is ListView)
                    ((ListView)itemsControl).ScrollIntoView(item);

                // The ScrollIntoView call makes a ListView create the item's container when
                // virtualization has not yet made one. The retry waits until Loaded priority so
                // layout has run. It runs only once, and its result is ignored.
                itemsControl.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
                {
                    itemsControl.TryScrollToCenterOfView(item);
                }));
            }
        }

        /// <summary>
        /// Scrolls itemControl so that the item is strictly in the center of the scrollviewer under the uielement
        /// Will return false if scrollviewer was not found or if it does not support scrolling
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private static bool TryScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            // Find the container 
            var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
            // There is no container when the item is not in the control or has not been realized
            // by a virtualizing panel.
            if (container == null) return false;

            // Find the ScrollContentPresenter 
            ScrollContentPresenter presenter = null;
            // Stopping at itemsControl keeps an outer ScrollViewer's presenter from being used.
            for (Visual vis = container; vis != null && vis != itemsControl; vis = VisualTreeHelper.GetParent(vis) as Visual)
                if ((presenter = vis as ScrollContentPresenter) != null)
                    break;
            if (presenter == null) return false;

            // Find the IScrollInfo 
            var scrollInfo =
                presenter.CanContentScroll ? presenter.Content as IScrollInfo ??
                 FirstVisualChild(presenter.Content as ItemsPresenter) as IScrollInfo ??
                 presenter :
                presenter as IScrollInfo ??
                 presenter;

            // Compute the center point of the container relative to the scrollInfo 
            var size = container.RenderSize;
            var center = container.TransformToAncestor((Visual)scrollInfo).Transform(new Point(size.Width / 2, size.Height / 2));
            // Adding the current offsets turns the viewport-relative point into extent
            // coordinates, which is what SetVerticalOffset and SetHorizontalOffset expect.
            center.Y += scrollInfo.VerticalOffset;
            center.X += scrollInfo.HorizontalOffset;

            // Adjust for logical scrolling 
            if (scrollInfo is StackPanel || scrollInfo is VirtualizingStackPanel)
            {
                // With logical scrolling, offsets count items, not pixels. The item at index 4 has
                // its center at 4.5, so in a 3-item viewport it is centered at offset 3.
                double logicalCenter = itemsControl.ItemContainerGenerator.IndexFromContainer(container) + 0.5;
                if ((scrollInfo is StackPanel ? ((StackPanel)scrollInfo).Orientation : ((VirtualizingStackPanel)scrollInfo).Orientation) == Orientation.Horizontal)
                    center.X = logicalCenter;
                else
                    center.Y = logicalCenter;
            }

            // Scroll the center of the container to the center of the viewport 
            if (scrollInfo.CanVerticallyScroll) scrollInfo.SetVerticalOffset(CenteringOffset(center.Y, scrollInfo.ViewportHeight, scrollInfo.ExtentHeight));
            if (scrollInfo.CanHorizontallyScroll) scrollInfo.SetHorizontalOffset(CenteringOffset(center.X, scrollInfo.ViewportWidth, scrollInfo.ExtentWidth));
            return true;
        }

        private static double CenteringOffset(double center, double viewport, double extent)
        {
            // This clamps the offset into 0..extent-viewport. Example: center 450, viewport 200,
            // extent 1000 gives 350. Center 50 gives 0, and center 980 gives 800.
            return System.Math.Min(extent - viewport, System.Math.Max(0, center - viewport / 2));
        }

        /// <summary>
        /// Returns null for a null or childless visual. It is used to reach the panel inside an
        /// ItemsPresenter.
        /// </summary>
        private static DependencyObject FirstVisualChild(Visual visual)
        {
            if (visual == null) return null;
            if (VisualTreeHelper.GetChildrenCount(visual) == 0) return null;
            return VisualTreeHelper.GetChild(visual, 0);
        }
    }
}
