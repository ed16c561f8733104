using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
	/// <summary>
	/// Interaction logic for FontDialogView.xaml
	/// </summary>
	public partial class FontDialogView : UserControl
	{
	}
}
