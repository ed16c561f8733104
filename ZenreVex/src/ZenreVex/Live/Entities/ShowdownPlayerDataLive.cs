/*
 * Seat number and shown pocket cards of a player at showdown, built from a parsed PlayerInHand.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    public class ShowdownPlayerDataLive
    {
        public int SeatNmb;
        public PocketCards ShownCards;

        public static ShowdownPlayerDataLive FromPlayerInHand(PlayerInHand player)
        {
            return new ShowdownPlayerDataLive
            {
                SeatNmb = player.SeatNmb - 1,
                ShownCards = player.PocketCards
            };
        }
    }
}
