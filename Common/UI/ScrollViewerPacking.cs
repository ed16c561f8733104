using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public static class ScrollViewerPacking
    {
        /// <summary>The element in a scroll viewer that scrolls it up and down when it is higher than the room given (in the window's own style,
        /// as ZenreVex.Common's PackedIntoDarkScrollViewer puts it in the dark one); focusable as asked.</summary>
        public static ScrollViewer PackedIntoScrollViewer(this UIElement el, bool focusable = false)
        {
            return new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Focusable = focusable,
                Content = el
            };
        }
    }
}
