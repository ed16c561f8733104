/*
 * Code-behind for a user control; its click handler opens or closes the import menu's submenu.
 */
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Import
{
	/// <summary>
	/// Interaction logic for ImportView.xaml
	/// </summary>
	public partial class ImportView : UserControl
	{
		public ImportView()
		{
			InitializeComponent();
		}

		private void R_OnClick(object sender, RoutedEventArgs e)
		{
			// Inverting the current state makes repeated clicks alternate between open and closed.
			ImportMenuItem.IsSubmenuOpen = !ImportMenuItem.IsSubmenuOpen;
		}
	}
}
