/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ZenreVex.Import
{
    public partial class ImportProfilesDialogView : UserControl
    {
        public ImportProfilesDialogView()
        {
            InitializeComponent();
        }
    }
}
