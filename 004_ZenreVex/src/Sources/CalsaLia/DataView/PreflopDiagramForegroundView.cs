using System.Windows.Controls;

namespace ZenreVex.DataView
{
	public class PreflopDiagramForegroundView : Grid
	{
	}
}
