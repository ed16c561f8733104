/*
 * Gives the colour picker control a bool dependency property, IsHighLighted, that defaults to
 * false so XAML can bind to it and style against it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for ColorPickerView.xaml
    /// </summary>
    public partial class ColorPickerView : UserControl
    {
        public bool IsHighLighted
        {
            get { return (bool)GetValue(IsHighLightedProperty); }
            set { SetValue(IsHighLightedProperty, value); }
        }

        /// <summary>
        /// Registered on ColorPickerView; the CLR wrapper above only calls GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty IsHighLightedProperty =
            DependencyProperty.Register("IsHighLighted", typeof(bool), typeof(ColorPickerView),
                                        new PropertyMetadata(false));
    }
}
