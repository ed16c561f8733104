/*
 * User control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public partial class SelectableMultiEntityView : UserControl
    {
        public SelectableMultiEntityView()
        {
            InitializeComponent();
        }
    }
}
