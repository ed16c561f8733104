/*
 * Code-behind for a WPF progress window; the constructor only builds the layout from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Interaction logic for ExportProgressWindow.xaml
    /// </summary>
    public partial class ExportProgressWindow : Window
    {
        public ExportProgressWindow()
        {
            InitializeComponent();
        }
    }
}
