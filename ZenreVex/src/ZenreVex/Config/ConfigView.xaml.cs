using System.Windows.Controls;

namespace ZenreVex.Config
{
	/// <summary>
	/// Interaction logic for ConfigView.xaml
	/// </summary>
	public partial class ConfigView : UserControl
    {
    }
}
