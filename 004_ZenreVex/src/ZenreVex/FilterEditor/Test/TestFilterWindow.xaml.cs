using System.Windows;
using System.Windows.Controls;
using ZenreVex.Model;
using ObteTia;

namespace ZenreVex.FilterEditor
{
	public partial class TestFilterWindow : MaterialWindow
	{
	}
}
