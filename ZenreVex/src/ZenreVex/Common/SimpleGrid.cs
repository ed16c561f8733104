/*
 * Stacks every child in the same area, each arranged across the panel's full final size, and asks
 * for the largest child width and the largest child height.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class SimpleGrid : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var desiredSize = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);

                desiredSize.Height = Math.Max(child.DesiredSize.Height, desiredSize.Height);
                // Width and height are maximized separately, so children of 100x20 and 50x40 ask
                // for 100x40.
                desiredSize.Width  = Math.Max(child.DesiredSize.Width,  desiredSize.Width);
            }
            return desiredSize;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }
    }
}
