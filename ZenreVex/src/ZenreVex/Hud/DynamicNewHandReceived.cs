using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
	/// <summary>
	/// When we received new hand in dynamic. We need to know about this because there may be showdownview for previous hand
	/// </summary>
	public class DynamicNewHandReceived : CompositePresentationEvent<DynamicHandData> 
	{

	}
}
