/*
 * State of one seat during a live hand: last action, bet, shown cards.
 */
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    public class SeatStateLive
    {
        public int SeatNmb;
        public ActionDataLive LastAction;
        public double BetAmount;
        public PocketCards ShownCards;
    }
}
