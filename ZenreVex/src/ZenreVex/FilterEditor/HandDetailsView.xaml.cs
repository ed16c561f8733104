using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	public partial class HandDetailsView : UserControl
	{
		public HandDetailsView()
		{
			// MyDataGrid exists only after this call, so the row style below is added afterwards.
			// FindResource throws if no RowTemplate resource is found.
			InitializeComponent();

			// for some strange reason it seems only way to create LEFT aligned table rows is by using specific templates.
			MyDataGrid.Resources.Add(typeof(DataGridRow), Application.Current.FindResource("RowTemplate"));
		}
	}
}
