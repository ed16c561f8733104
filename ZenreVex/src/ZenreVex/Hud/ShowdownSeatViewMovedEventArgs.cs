/*
 * Payload holding the moved showdown seat view and its offset.
 */
using ZenreVex.Hud.Controls;

using System.Windows;

namespace ZenreVex.Hud
{
	public class ShowdownSeatViewMovedEventArgs
	{
		public ShowdownHudSeatViewLogical ViewLogical;
		public Point Delta;
	}
}
