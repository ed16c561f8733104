/*
 * Reads the hero name from the lobby window's title on first use and caches it; a null result is
 * not cached, so each call searches again until the title shows a login marker.
 */
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class HeronameProviderFTP : IHeronameProvider
{
	private string h_cached_nick;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHeroname()
	{
		return h_cached_nick ?? (h_cached_nick = GetHeronameFromLobbyTitle());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHeronameFromLobbyTitle()
	{
		string windowTitle = WinApiHelper.GetWindowTitle(WinApiHelper.FindTable((string x) => x.Contains("Full Tilt"), "Qt5QWindowIcon"));
		if (windowTitle.Contains("Logged In As "))
		{
			return windowTitle.FromFirstToEnd("Logged In As ").Trim();
		}
		return null;
	}
}
