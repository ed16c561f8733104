/*
 * Window for a list of hands: after loading its XAML, it replaces its content with a view built
 * from the given hands.
 */
using ZenreVex.DataView.HandList;
using ObteTia;
using System.Collections.Generic;
using System.Windows;

namespace ZenreVex.DataView
{
	public partial class HandListWindow : MaterialWindow
	{

		public HandListWindow(List<HandViewProps> hands)
		{
			this.InitializeComponent();

			this.Content = HandListView.Create(hands);
		}



	}
}
