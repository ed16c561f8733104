using System.Windows.Controls;

namespace ZenreVex.Config
{
	/// <summary>
	/// Interaction logic for ConfigColorMarkersView.xaml
	/// </summary>
	public partial class ConfigColorMarkersView : UserControl
    {
        /// <summary>
        /// Loads the XAML markup; named elements exist only after this call.
        /// </summary>
        public ConfigColorMarkersView()
        {
            this.InitializeComponent();
        }
    }
}
