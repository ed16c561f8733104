/*
 * Code-behind for a XAML user control; its only work is loading the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigPreflopDiagramView : UserControl
    {
        public ConfigPreflopDiagramView()
        {
            InitializeComponent();
        }
    }
}
