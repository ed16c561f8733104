/*
 * Accepts a title only if it contains "logged in" in any letter case and also a slash.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class VerifyTableTitlePs : IVerifyTableTitle
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool Verify(string tableTitle)
	{
		return tableTitle.ToLower().Contains("logged in") && tableTitle.Contains("/");
	}
}
