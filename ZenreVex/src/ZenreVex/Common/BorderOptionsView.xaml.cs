/*
 * Code-behind for a user control that exposes two bindable boolean flags as WPF dependency
 * properties, letting markup decide whether the border type and the thickness can be changed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for BorderOptionsView.xaml
    /// </summary>
    public partial class BorderOptionsView : UserControl
    {
        /// <summary>
        /// Defaults to true, so the border type stays changeable unless a binding or setter turns
        /// it off.
        /// </summary>
        public static readonly DependencyProperty AllowChangeBorderTypeProperty =
            DependencyProperty.Register("AllowChangeBorderType", typeof(bool), typeof(BorderOptionsView),
                new PropertyMetadata(true));

        /// <summary>
        /// Also defaults to true; the CLR wrapper below only forwards to GetValue and SetValue, so
        /// a binding that skips the wrapper sees the same value.
        /// </summary>
        public static readonly DependencyProperty AllowChangeThicknessProperty =
            DependencyProperty.Register("AllowChangeThickness", typeof(bool), typeof(BorderOptionsView),
                new PropertyMetadata(true));

        public bool AllowChangeBorderType
        {
            get => (bool)GetValue(AllowChangeBorderTypeProperty);
            set => SetValue(AllowChangeBorderTypeProperty, value);
        }

        public bool AllowChangeThickness
        {
            get => (bool)GetValue(AllowChangeThicknessProperty);
            set => SetValue(AllowChangeThicknessProperty, value);
        }
    }
}
