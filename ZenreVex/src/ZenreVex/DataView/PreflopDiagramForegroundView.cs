using System.Windows.Controls;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramForegroundView : Grid
	{
	}
}
