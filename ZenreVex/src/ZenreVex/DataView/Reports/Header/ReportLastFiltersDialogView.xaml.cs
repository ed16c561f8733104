using System.Windows.Controls;

namespace ZenreVex.DataView.Reports.Header
{
    /// <summary>
    /// Interaction logic for ReportLastFiltersDialogView.xaml
    /// </summary>
    public partial class ReportLastFiltersDialogView : UserControl
    {
    }
}
