using System.Windows;
using System.Windows.Controls;
using NCalc;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Logika interakcji dla klasy ExpressionStatCellPropertiesView.xaml
	/// </summary>
	public partial class ExpressionStatCellPropertiesView : UserControl
	{
	}
}
