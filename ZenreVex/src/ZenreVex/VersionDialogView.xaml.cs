using System.Windows.Controls;

namespace ZenreVex
{
	/// <summary>The notice in the main window that the server has a newer version than the one installed, with the update.</summary>
	public partial class VersionDialogView : UserControl
	{
		public VersionDialogView()
		{
			InitializeComponent();
			// Each view makes its own view model, which reads VersionProvider when it is made.
			DataContext = new VersionDialogViewModel();
		}
	}
}
