/*
 * Pairs a poker room with the display name of one of its featured tournaments.
 */
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	public class FeaturedTournament
	{
		public Rooms Room;
		public string Name;
	}
}
