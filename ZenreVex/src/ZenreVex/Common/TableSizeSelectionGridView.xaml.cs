/*
 * Code-behind whose constructor only loads the control's XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public partial class TableSizeSelectionGridView : UserControl
    {
        public TableSizeSelectionGridView()
        {
            InitializeComponent();
        }
    }
}
