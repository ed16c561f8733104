/*
 * Returns the configured hero name for one room, falling back to the last hero name seen in that
 * room's processed hands while auto-import was running.
 */
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public partial class HeroNameProviderByHh : IHeronameProvider
{
	private readonly Rooms _room;

	private string h_autoimport;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void PostProcessHandHandler(Hand h)
	{
		if (h.Room != _room || h.Heroname == null || !AutoImportWorker.IsStarted)
		{
			return;
		}
		h_autoimport = h.Heroname;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHeroname()
	{
		return ConfigRooms.I.GetHeroname(_room) ?? h_autoimport;
	}
}
