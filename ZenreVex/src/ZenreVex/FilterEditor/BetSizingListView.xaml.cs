using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for BetSizingListView.xaml
    /// </summary>
    public partial class BetSizingListView : UserControl
    {
        public BetSizingListView()
        {
            // Builds this control's content from BetSizingListView.xaml, so it must run first.
            this.InitializeComponent();
        }
    }
}
