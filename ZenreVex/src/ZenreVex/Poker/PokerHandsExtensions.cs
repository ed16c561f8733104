using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Class containing extensions for PokerHands enum
    /// </summary>
    public static class PokerHandsExtensions
    {
        /// <summary>
        /// Returns true if hand is less then another hand
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LessThen(this PokerHands hand, PokerHands handToCompare)
        {
            // Compares the underlying enum values, so the declared order of PokerHands members
            // decides which hand ranks higher.
            return (int)hand < (int)handToCompare;
        }

        /// <summary>
        /// Returns true if hand is more or equal then another hand
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool MoreOrEqualThen(this PokerHands hand, PokerHands handToCompare)
        {
            // Equal ranks return true here.
            return (int)hand >= (int)handToCompare;
        }
    }
}
