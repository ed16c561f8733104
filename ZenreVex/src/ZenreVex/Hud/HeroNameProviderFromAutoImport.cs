/*
 * Keeps the hero name from the latest processed hand of the current room seen while auto-import
 * runs, and returns it only when no name is configured for that room.
 */
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class HeroNameProviderFromAutoImport : IHeronameProvider
{
	private Rooms _room;

	private string h_from_import;

	public Rooms Room
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _room;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			// Changing the room does not clear the name remembered from the previous room.
			_room = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void PostProcessHandHandler(Hand h)
	{
		if (h.Heroname != null && h.Room == Room && AutoImportWorker.IsStarted)
		{
			h_from_import = h.Heroname;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHeroname()
	{
		return ConfigRooms.I.GetHeroname(Room) ?? h_from_import;
	}
}
