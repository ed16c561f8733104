/*
 * Adds a bindable Title string, null by default, to a plain content control; it has no behaviour
 * of its own beyond storing the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using System.Windows;
    using System.Windows.Controls;

    public class TitledContentControl : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TitledContentControl), new PropertyMetadata(null));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
