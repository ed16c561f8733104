using System.Collections.Generic;
using System.Text;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public partial class HandParseResult
	{
		/// <summary>
		/// An empty result of parsing the hand history hh of the room; the room is also the hh's format room.
		/// </summary>
		public HandParseResult(Rooms room, StringBuilder hh)
		{
			Room = room;
			// Stays equal to the constructor's room even if CheckPlanetConverter later replaces
			// Room.
			HhFormatRoom = room;
			Hh = hh;
			// Both lists start empty, so lookups on a fresh result return null or empty instead of
			// throwing.
			PlayersParseData = new List<PlayerParsedData>();
			StreetsParseData = new List<StreetParsedData>();
		}
	}
}
