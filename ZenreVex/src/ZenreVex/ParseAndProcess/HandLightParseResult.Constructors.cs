using System.Collections.Generic;
using System.Text;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public partial class HandLightParseResult
    {
        /// <summary>
        /// Leaves PlayersParseData null, so GetPlayerData throws until a list is assigned.
        /// </summary>
        public HandLightParseResult()
        {
        }

        /// <summary>
        /// An empty result of the light parsing of the hand history hh of the room.
        /// </summary>
        public HandLightParseResult(Rooms room, StringBuilder hh)
        {
            Room = room;
            HH = hh;
            // Starts empty, so GetPlayerData returns null instead of throwing.
            PlayersParseData = new List<PlayerLightParseData>();
        }
    }
}
