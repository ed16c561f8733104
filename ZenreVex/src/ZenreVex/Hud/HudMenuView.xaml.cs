/*
 * Code-behind for the HUD menu view; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Hud
{
    public partial class HudMenuView : UserControl
    {
        public HudMenuView()
        {
            InitializeComponent();
        }
    }
}
