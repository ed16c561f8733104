using Microsoft.Practices.Prism.Events;


namespace ZenreVex.Hud
{
	/// <summary>
	/// Event, occured when HudMenu moved
	/// </summary>
	public class HudMenuMoved : CompositePresentationEvent<HudMenuMovedEventArgs>
	{

	}
}
