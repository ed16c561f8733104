/*
 * Produces a string from a hand, its last action and its last street.
 */
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public interface IBackwardParser
    {
        string ParseBackward(Hand hand, ActionInHand lastAction, Streets lastStreet);
    }
}
