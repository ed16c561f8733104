using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Logika interakcji dla klasy BadgeCellPropertiesView.xaml
	/// </summary>
	public partial class BadgeCellPropertiesView : UserControl
	{
	}
}
