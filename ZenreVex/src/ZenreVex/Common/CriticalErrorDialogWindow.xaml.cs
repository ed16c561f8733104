/*
 * Code-behind for the critical error dialog; it only loads its XAML.
 */
using ObteTia;

namespace ZenreVex.Common
{
	public partial class CriticalErrorDialogWindow : MaterialWindow
	{
		public CriticalErrorDialogWindow()
		{
			InitializeComponent();
		}
	}
}
