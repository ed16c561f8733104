using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for ColorRangesView.xaml
    /// </summary>
    public partial class ColorRangesView : UserControl
    {
    }
}
