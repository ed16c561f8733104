/*
 * Code-behind for a user control whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.Services
{
	public partial class ExportPreflopRangeDialogView : UserControl
	{
		public ExportPreflopRangeDialogView()
		{
			InitializeComponent();
		}
	}
}
