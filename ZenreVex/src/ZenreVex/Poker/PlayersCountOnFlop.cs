/*
 * Players on the flop, bucketed as none, two, three, or four or more.
 */
namespace ZenreVex.Poker
{
    public enum PlayersCountOnFlop
    {
        None,
        Two,
        Three,
        FourOrMore
    }
}
