/*
 * Finds the hero's nickname from PokerStars window titles. It first reads the lobby dialog's
 * title, and if that yields nothing it polls every window of the PokerStars process for a "Logged
 * In as" title until the timeout runs out.
 */
using Common;

using System;
using System.Linq;
using System.Threading;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Class provide heroname if pokerstars opened
	/// </summary>
	public class HeroNameProviderPS : IHeronameProvider
	{
		/// <summary>
		/// If heroname is not provided than period we should thry to request it again.
		/// </summary>
		public static int TimeoutToFindHeronameMs = 3000;

		private string lobbyTitle;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string GetHeroname()
		{
			// Fast path: a nickname found in the lobby title is returned without any polling.
			string heroname = GetHeronameFromLobbyTitle();
			if (!string.IsNullOrWhiteSpace(heroname))
			{
				return heroname;
			}
			int sleepMs = 100;
			// With the default 3000 ms timeout and 100 ms sleeps this gives 30 rounds, so about
			// three seconds plus the time the window scans take.
			for (int attempt = 0; attempt < TimeoutToFindHeronameMs / sleepMs; attempt++)
			{
				foreach (IntPtr windowHandle in WinApiHelper.GetWindowsByProcess("PokerStars"))
				{
					string windowTitle = WinApiHelper.GetWindowTitle(windowHandle);
					// Contains is case-sensitive: this scan looks for a capital "In", while the
					// lobby lookup looks for "in".
					if (windowTitle.Contains("Logged In as "))
					{
						// Keeps the text after the marker, trimmed; the first matching window ends
						// the scan of this round.
						heroname = windowTitle.FromFirstToEnd("Logged In as ").Trim();
						break;
					}
				}
				if (!string.IsNullOrWhiteSpace(heroname))
				{
					return heroname;
				}
				Thread.Sleep(sleepMs);
			}
			// Null means no window showed a nickname within the timeout.
			return null;
		}

		/// <summary>
		/// Does the same thing as <see cref="M:ZenreVex.Hud.HeroNameProviderPS.GetHeroname" />, but without timeout.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string GetHeronameFromLobbyTitle()
		{
			string title = WinApiHelper.GetWindowTitle(WinApiHelper.FindTable((string x) => x.Contains("PokerStars Lobby"), "#32770"));
			// The lobby title must contain the marker; otherwise no nickname is reported.
			if (!title.Contains("Logged in as "))
			{
				return null;
			}
			return title.FromFirstToEnd("Logged in as ").Trim();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public HeroNameProviderPS()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static HeroNameProviderPS()
		{
			TimeoutToFindHeronameMs = 3000;
		}
	}
}
