/*
 * An IRegHelper that classifies nobody as a reg: IsReg returns false for every nickname, room and
 * game type.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class RegHelper_EveryoneFish : IRegHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsReg(string nickname, Rooms room, GameTypeOption gameType)
		{
			return false;
		}
	}
}
