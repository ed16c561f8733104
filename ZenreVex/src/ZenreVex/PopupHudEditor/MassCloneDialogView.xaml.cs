/*
 * Code-behind for the mass clone dialog's XAML view.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
	public partial class MassCloneDialogView : UserControl
	{
		public MassCloneDialogView()
		{
			// Loads the XAML-defined content.
			InitializeComponent();
		}
	}
}
