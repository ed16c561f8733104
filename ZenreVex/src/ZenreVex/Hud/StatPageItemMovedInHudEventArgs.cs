/*
 * Payload holding the moved stat page item and its offset.
 */
using ZenreVex.DataView;

using System.Windows;

namespace ZenreVex.Hud
{
	public class StatPageItemMovedInHudEventArgs
	{
		public StatPageItemViewLogical StatPageItemViewLogical;
		public Point Delta;
	}
}
