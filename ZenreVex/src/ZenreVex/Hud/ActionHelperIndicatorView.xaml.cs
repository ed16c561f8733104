using System.Windows.Controls;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Interaction logic for ActionHelperIndicatorView.xaml
	/// </summary>
	public partial class ActionHelperIndicatorView : UserControl
	{
		/// <summary>
		/// The layout and bindings are in the XAML, and this code-behind only loads it.
		/// </summary>
		public ActionHelperIndicatorView()
		{
			InitializeComponent();
		}
	}
}
