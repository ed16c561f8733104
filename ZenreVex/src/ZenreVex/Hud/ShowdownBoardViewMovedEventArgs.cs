/*
 * Payload holding the moved showdown board view and its offset.
 */
using ZenreVex.Hud.Controls;

using System.Windows;

namespace ZenreVex.Hud
{
	public class ShowdownBoardViewMovedEventArgs
	{
		public ShowdownHudBoardViewLogical ViewLogical;
		public Point Delta;
	}
}
