/*
 * Holds a fixed table of named tournaments per room, with entries only for PokerStars, and looks
 * up a room's list through the GetValue extension on that dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Poker
{
	public class SpecialTournamentsHelper
	{
		public static Dictionary<Rooms, List<SpecialTournamentInfo>> SpecialTrnies = new Dictionary<Rooms, List<SpecialTournamentInfo>>()
		{
			[Rooms.PokerStars] = new List<SpecialTournamentInfo>
			{
				new SpecialTournamentInfo("Sunday Million", 200, 15, Currencies.Dollar),
				new SpecialTournamentInfo("The Big", 20, 2, Currencies.Dollar),
			},
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<SpecialTournamentInfo> GetSpecialTournaments(Rooms room)
		{
			return SpecialTrnies.GetValue(room);
		}
	}
}
