/*
 * Code-behind for the purchased packages view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;
using Common;

namespace ZenreVex.License.Controls
{
    /// <summary>
    /// Interaction logic for PurchasedPackagesView.xaml
    /// </summary>
    public partial class PurchasedPackagesView : UserControl
    {
        public PurchasedPackagesView()
        {
            InitializeComponent();
        }
    }
}
