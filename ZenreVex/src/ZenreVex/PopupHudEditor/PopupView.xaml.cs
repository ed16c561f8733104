/*
 * Code-behind for the popup view control. It adds a SelectionMarkerBrush dependency property,
 * default null, so XAML can bind or style the brush used for the selection marker.
 */
namespace ZenreVex.PopupHudEditor
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for PopupView.xaml
    /// </summary>
    public partial class PopupView : UserControl
    {
        public static readonly DependencyProperty SelectionMarkerBrushProperty =
            DependencyProperty.Register("SelectionMarkerBrush", typeof(Brush), typeof(PopupView), new PropertyMetadata(null));

        public Brush SelectionMarkerBrush
        {
            // Both accessors go straight to GetValue and SetValue, so bindings and styles see the
            // same value as code.
            get => (Brush)GetValue(SelectionMarkerBrushProperty);
            set => SetValue(SelectionMarkerBrushProperty, value);
        }
    }
}
