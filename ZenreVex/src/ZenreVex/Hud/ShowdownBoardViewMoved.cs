/*
 * Prism composite event whose payload describes a moved showdown board view.
 */
using Microsoft.Practices.Prism.Events;


namespace ZenreVex.Hud
{
	public class ShowdownBoardViewMoved : CompositePresentationEvent<ShowdownBoardViewMovedEventArgs>
	{
	}
}
