/*
 * Code-behind for the replayer navigation view, which only builds the controls defined in its
 * XAML.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Interaction logic for ReplayerNavigationView.xaml
    /// </summary>
    public partial class ReplayerNavigationView : UserControl
    {
        public ReplayerNavigationView()
        {
            InitializeComponent();
        }
    }
}
