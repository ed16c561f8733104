using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for RoomOptionsView.xaml
    /// </summary>
    public partial class RoomOptionsView : UserControl
    {
        public RoomOptionsView()
        {
            // Loads the XAML layout. Named elements exist only after this call.
            InitializeComponent();
        }
    }
}
