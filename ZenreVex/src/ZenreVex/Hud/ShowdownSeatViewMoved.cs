/*
 * Prism composite event whose payload describes a moved showdown seat view.
 */
using Microsoft.Practices.Prism.Events;


namespace ZenreVex.Hud
{
	public class ShowdownSeatViewMoved : CompositePresentationEvent<ShowdownSeatViewMovedEventArgs>
	{
	}
}
