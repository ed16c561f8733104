using Common;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.Hud;

public partial class HeroNameProviderByHh
{
	/// <summary>The hero of a room: the one set in the settings, else the hero of the last hand auto-imported there.</summary>
	public HeroNameProviderByHh(Rooms room)
	{
		_room = room;
		// From here on each auto-imported hand is passed to PostProcessHandHandler.
		Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(PostProcessHandHandler);
	}
}
