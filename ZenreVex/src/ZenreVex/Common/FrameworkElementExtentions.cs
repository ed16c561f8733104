/*
 * Maps an element's layout slot, the rectangle assigned to it during layout, into the coordinate
 * space of another visual.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public static class FrameworkElementExtentions
    {
        public static Rect GetBoundsRelativeTo(this FrameworkElement element, Visual relativeTo)
        {
            return element.TransformToVisual(relativeTo).TransformBounds(LayoutInformation.GetLayoutSlot(element));
        }
    }
}
