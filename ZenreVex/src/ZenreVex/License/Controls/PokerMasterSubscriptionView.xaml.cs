/*
 * Code-behind for the PokerMaster subscription view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.License.Controls
{
    /// <summary>
    /// Interaction logic for PokerMasterSubscriptionView.xaml
    /// </summary>
    public partial class PokerMasterSubscriptionView : UserControl
    {
        public PokerMasterSubscriptionView()
        {
            InitializeComponent();
        }
    }
}
