/*
 * Prism composite event whose payload describes a moved stat page item.
 */
using Microsoft.Practices.Prism.Events;


namespace ZenreVex.Hud
{
	public class StatPageItemMovedInHud : CompositePresentationEvent<StatPageItemMovedInHudEventArgs>
	{ }
}
