/*
 * Wraps an element in a containing control and returns the container: a dark-styled scroll viewer,
 * a clipping border, a plain background border, or an expander with a white arrow on the left.
 * Each call makes a new container, and since a WPF element can have only one parent, the element
 * must not already sit in another container.
 */
using System.Runtime.CompilerServices;
using ObteTia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    public static partial class UIElementExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ScrollViewer PackedIntoDarkScrollViewer(this UIElement el, bool focusable = false)
        {
            // FindResource throws when ScrollViewerDarkStyle isn't in the application's resources,
            // so this needs a running Application with that style loaded.
            return new ScrollViewer {
               VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
               Style = (Style)Application.Current.FindResource("ScrollViewerDarkStyle"),
                Focusable = focusable,
                Content = el
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ClippingBorder PackIntoClippingBorder(this UIElement el, double cornerRadius = 3)
        {
            return new ClippingBorder {
                Child = el,
                CornerRadius = new CornerRadius(5)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Border PackIntoBorder(this UIElement el, string background, double cornerRadius = 3d)
        {
            // The colour string becomes a brush and is passed to the Brush overload.
            return el.PackIntoBorder(background.ToBrush(), cornerRadius);
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Border PackIntoBorder(this UIElement el, Brush background, double corderRadius = 3d)
        {
             var border = new Border {
                 Child = el,
                 Background = background
            };
             return border;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MaterialExpander PackedIntoExpander(this UIElement el, object header = null)
        {
            var expander = new MaterialExpander {
                Content = el,
                Header = header,
                ArrowDock = Dock.Left,
                ExpanderArrowBrush = Brushes.White,
                Foreground = Brushes.White
            };
            return expander;
        }
    }
}
