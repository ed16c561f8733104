using System.Windows;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Event when HudMenu moved
	/// </summary>
	public class HudMenuMovedEventArgs
	{
		public HudMenuLogical HudMenuLogical;
		/// <summary>
		/// Delta is a System.Windows.Point offset of the move for HudMenuLogical.
		/// </summary>
		public Point Delta;
	}
}
