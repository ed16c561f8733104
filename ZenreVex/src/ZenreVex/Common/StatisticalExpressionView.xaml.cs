/*
 * Code-behind for the StatisticalExpressionView user control; the constructor loads its XAML
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for StatisticalExpressionView.xaml
    /// </summary>
    public partial class StatisticalExpressionView : UserControl
    {
        public StatisticalExpressionView()
        {
            InitializeComponent();
        }
    }
}
