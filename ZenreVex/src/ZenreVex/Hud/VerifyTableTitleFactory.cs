/*
 * Picks the title check for a room: PokerStars gets VerifyTableTitlePs, any other room
 * VerifyTableTitleAlwaysTrue, made new on each call.
 */
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class VerifyTableTitleFactory
    {
        public static IVerifyTableTitle GetVerifyTableTitle(Rooms room)
        {
            return room switch
            {
                Rooms.PokerStars => new VerifyTableTitlePs(),
                _ => new VerifyTableTitleAlwaysTrue(),
            };
        }

    }
}
