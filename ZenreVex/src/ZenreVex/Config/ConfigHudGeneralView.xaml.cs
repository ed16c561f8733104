/*
 * Code-behind for a XAML user control; the constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigHudGeneralView.xaml
    /// </summary>
    public partial class ConfigHudGeneralView : UserControl
    {
        public ConfigHudGeneralView()
        {
            InitializeComponent();
        }
    }
}
