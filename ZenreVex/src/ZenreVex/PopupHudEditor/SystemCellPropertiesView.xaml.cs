using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for SystemCellPropertiesView.xaml
	/// </summary>
	public partial class SystemCellPropertiesView : UserControl
	{
	}
}
