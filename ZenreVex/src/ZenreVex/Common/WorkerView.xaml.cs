using System.Windows.Controls;

namespace ZenreVex.Common
{
	/// <summary>
	/// Interaction logic for WorkerView.xaml
	/// </summary>
	public class WorkerView : UserControl
	{
	}
}
