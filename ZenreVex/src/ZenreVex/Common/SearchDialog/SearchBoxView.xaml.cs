/*
 * Code-behind for a search box control that exposes its watermark text and a focus-on-load flag as
 * dependency properties, so both can be set or bound from XAML, and that moves keyboard focus into
 * its TextBox on load only when the flag is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.SearchDialog
{
    public partial class SearchBoxView : UserControl
    {
        /// <summary>
        /// Instances that never set Watermark show the default text given in the metadata.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(nameof(Watermark), typeof(string), typeof(SearchBoxView), new PropertyMetadata("Search filters..."));

        public string Watermark
        {
            get => (string) GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }
        
        /// <summary>
        /// Off by default, so the box takes focus only when a consumer asks for it.
        /// </summary>
        public static readonly DependencyProperty FocusOnLoadProperty = DependencyProperty.Register(nameof(FocusOnLoad), typeof(bool), typeof(SearchBoxView), new PropertyMetadata(false));

        public bool FocusOnLoad
        {
            get => (bool) GetValue(FocusOnLoadProperty);
            set => SetValue(FocusOnLoadProperty, value);
        }

        /// <summary>
        /// Focusing happens on Loaded, once the control is part of a loaded visual tree.
        /// </summary>
        private void RootSearchboxView_OnLoaded(object sender, RoutedEventArgs e)
        {
            if(FocusOnLoad)
                TextBox.Focus();
        }
    }
}
