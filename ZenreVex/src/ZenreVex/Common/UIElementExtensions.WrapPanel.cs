using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public static partial class UIElementExtensions
    {
        /// <summary>The element as the child of a new wrap panel.</summary>
        public static WrapPanel PackedIntoWrapPanel(this UIElement el)
        {
            // A new panel is made on each call. WPF throws if el already has a logical parent, so
            // detach it first.
            var panel = new WrapPanel();
            panel.Children.Add(el);
            return panel;
        }
    }
}
