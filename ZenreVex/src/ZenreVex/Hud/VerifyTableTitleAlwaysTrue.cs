/*
 * Title check that accepts every title, handed out for rooms other than PokerStars.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class VerifyTableTitleAlwaysTrue : IVerifyTableTitle
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool Verify(string tableTitle)
	{
		return true;
	}
}
