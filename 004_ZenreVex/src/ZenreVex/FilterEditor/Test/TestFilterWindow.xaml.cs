using System.Windows;
using System.Windows.Controls;
using ZenreVex.Model;
using ObteTia;
using ToolkitWpf = Xceed.Wpf.Toolkit;
using WpfControls = Xceed.Wpf.Toolkit.Primitives;

namespace ZenreVex.FilterEditor
{
	public partial class TestFilterWindow : MaterialWindow
	{
	}
}
