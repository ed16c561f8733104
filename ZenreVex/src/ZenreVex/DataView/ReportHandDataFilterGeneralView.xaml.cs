/*
 * Code-behind for the general hand-data filter control; the constructor only loads its XAML
 * layout.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportHandDataFilterGeneralView.xaml
    /// </summary>
    public partial class ReportHandDataFilterGeneralView : UserControl
    {
        public ReportHandDataFilterGeneralView()
        {
            InitializeComponent();
        }
    }
}
