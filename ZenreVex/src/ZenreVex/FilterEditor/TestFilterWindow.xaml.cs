using Common;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Model;
using ObteTia;

namespace ZenreVex.FilterEditor
{
	public partial class TestFilterWindow : MaterialWindow
	{
		/// <summary>
		/// Only a data context that implements IParentWindowClosingObserver is told of the closing;
		/// any other data context is skipped.
		/// </summary>
		public TestFilterWindow()
		{
			InitializeComponent();
			// the test stops searching and refreshing its progress with its window
			Closing += (s, e) => (DataContext as IParentWindowClosingObserver)?.OnParentWindowClosing();
		}
	}
}
