/*
 * Plain data holder linking a player's nickname-room value to a color marker.
 */
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class PlayerColorMarker
    {
        public NicknameRoom Player;
        public ColorMarker ColorMarker;
    }
}
