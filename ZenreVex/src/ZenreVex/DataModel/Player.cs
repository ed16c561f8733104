using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Player at table
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Room
        /// </summary>
        public ZenreVex.Poker.Rooms Room;
        /// <summary>
        /// Nick name
        /// </summary>
        public string Nickname; 
        /// <summary>
        /// Base stats
        /// </summary>
        public BaseStats BaseStats;

        public Poker.NicknameRoom NicknameRoom => Nickname.ToNicknameRoom(Room);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The hash depends only on Nickname and Room, never BaseStats; changing either key
            // field while stored in a hashed collection strands the entry.
            return new ZenreVex.Poker.NicknameRoom { Nickname = Nickname, Room = Room }.GetHashCode();
        }
    }
}
