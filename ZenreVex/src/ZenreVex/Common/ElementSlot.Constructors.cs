using System;
using System.Windows;

namespace ZenreVex.Common
{
    public partial class ElementSlot
    {
        /// <summary>The place of a measured child: from its left and top margins (where the panel's items are put),
        /// as large as it asks, less those margins.</summary>
        public ElementSlot(FrameworkElement element)
        {
            Element = element;
            var margin = element.Margin;
            // Desired 100×40 with left margin 10 and top margin 5 gives Rect(10, 5, 90, 35). A
            // margin larger than the size gives 0, never a negative size.
            Bounds = new Rect(margin.Left, margin.Top,
                Math.Max(0, element.DesiredSize.Width - margin.Left), Math.Max(0, element.DesiredSize.Height - margin.Top));
        }
    }
}
