using System.Windows.Controls;

namespace ZenreVex.DataView.Controls
{
    public partial class MarkedHandLabelView : UserControl
    {
    }
}
