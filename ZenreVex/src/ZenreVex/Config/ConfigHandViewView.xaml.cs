/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenreVex.Config
{
    /// <summary>
    /// Логика взаимодействия для ConfigHandViewView.xaml
    /// </summary>
    public partial class ConfigHandViewView : UserControl
    {
        public ConfigHandViewView()
        {
            this.InitializeComponent();

        }
    }
}
