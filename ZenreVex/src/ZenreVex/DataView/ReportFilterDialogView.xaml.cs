using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterDialogView.xaml
    /// </summary>
    public partial class ReportFilterDialogView : UserControl
    {
        public ReportFilterDialogView()
        {
            // Loads the paired XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
