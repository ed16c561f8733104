using System.Windows.Controls;

namespace ZenreVex.Import
{
    /// <summary>
    /// Interaction logic for PlayedHandsIndicatorView.xaml
    /// </summary>
    public partial class PlayedHandsIndicatorView : UserControl
    {
    }
}
