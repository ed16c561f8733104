/*
 * Chooses the title check for a room: PokerStars gets the check requiring a login marker and a
 * slash, every other room one that accepts everything; each call returns a new instance.
 */
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class VerifyTableTitleProvider
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static IVerifyTableTitle Get(Rooms room)
	{
		IVerifyTableTitle result;
		if (room == Rooms.PokerStars)
		{
			result = new VerifyTableTitlePs();
		}
		else
		{
			result = new VerifyTableTitleAlwaysTrue();
		}
		return result;
	}
}
