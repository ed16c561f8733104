/*
 * Kinds of pair a hand can hold, implicitly numbered 0 to 5.
 */
namespace ZenreVex.Poker
{
    public enum PairTypes
    {
        OverPair,
        PocketMiddlePair,
        PocketLowPair,
        TopPair,
        MiddlePair,
        LowPair
    }
}
