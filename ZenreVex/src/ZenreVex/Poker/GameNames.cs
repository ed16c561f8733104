/*
 * Game names numbered from 1, so the default value 0 matches none.
 */
namespace ZenreVex.Poker
{
    public enum GameNames
    {
        Holdem = 1,
        Omaha = 2,
    }
}
