/*
 * Code-behind that only loads the XAML layout for street group settings.
 */
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigStreetGroupsView : UserControl
    {
        public ConfigStreetGroupsView()
        {
            InitializeComponent();
        }
    }
}
