using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterView.xaml
    /// </summary>
    public partial class ReportFilterView : UserControl
    {
        public ReportFilterView()
        {
            // Builds the XAML-defined content; keep this first in the constructor.
            InitializeComponent();
        }
    }
}
