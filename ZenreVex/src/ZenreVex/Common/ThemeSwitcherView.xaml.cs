/*
 * Code-behind for the theme switcher control; the constructor only loads the control's XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for ThemeSwitcherView.xaml
    /// </summary>
    public partial class ThemeSwitcherView : UserControl
    {
        #region Constructor

        public ThemeSwitcherView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
