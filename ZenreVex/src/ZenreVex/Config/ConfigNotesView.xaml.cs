/*
 * Code-behind for the notes settings view; it only builds the XAML-defined content.
 */
using System.Windows.Controls;
using ZenreVex.DataView;
using ObteTia;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigNotesView.xaml
    /// </summary>
    public partial class ConfigNotesView : UserControl
    {
        public ConfigNotesView()
        {
            InitializeComponent();
        }
    }
}
