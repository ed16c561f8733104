using ZenreVex.Poker;

namespace ZenreVex.Live
{
    /// <summary>
    /// A player who wins (a part of) the pot of a live hand: what he collects and the cards he won with.
    /// </summary>
    public class HandWinnerData
    {
        public string Nickname;
        public int SeatNmb;
        /// <summary>
        /// The share of the final pot, rounded to two decimals when split among tied winners.
        /// </summary>
        public double Pot;
        public PocketCards Cards;
    }
}
