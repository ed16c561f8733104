/*
 * Hand ranks from HighCard = 0 up to StraightFlush = 8, in order of strength.
 */
namespace ZenreVex.Poker
{
    public enum PokerHands
    {
        HighCard,
        Pair,
        TwoPairs,
        ThreeOfAKind,
        Straight,
        Flush,
        FullHouse,
        Quads,
        StraightFlush
    }
}
