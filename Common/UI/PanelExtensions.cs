using System.Windows;
using System.Windows.Controls;

namespace Common
{
    /// <summary>Building panels in code: each Add puts an element at the end of the panel's children and gives it back.</summary>
    public static class PanelExtensions
    {
        public static T AddChild<T>(this Panel panel, T element) where T : UIElement
        {
            panel.Children.Add(element);
            return element;
        }

        public static TextBlock AddTextBlock(this Panel panel, string text)
        {
            return panel.AddChild(new TextBlock { Text = text });
        }

        public static StackPanel AddHorizontalStackPanel(this Panel panel)
        {
            return panel.AddChild(new StackPanel { Orientation = Orientation.Horizontal });
        }
    }
}
