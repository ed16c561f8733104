/*
 * Code-behind for a user control that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenreVex.FilterEditor
{
	public partial class FilterActionDetailsView : UserControl
	{
		public FilterActionDetailsView()
		{
			this.InitializeComponent();
		}
	}
}
