/*
 * Extracts one street's bits from a 64-bit board mask by shifting. The shift steps are multiples
 * of the 13 held in the constants.
 */
namespace ZenreVex
{
    using System;
    using System.Runtime.CompilerServices;

    public class MaskHelper
    {
        private const int RankBits = 13;
        private const int StreetBits = 13;

        /// <summary>
        /// Return street board mask.
        /// </summary>
        /// <param name="street">Street.</param>
        /// <param name="boardMask">Four streets board mask.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong GetStreetBoardMask(Poker.Streets street, ulong boardMask)
        {
            // With boardMask = 1, Flop yields bit 26, Turn keeps bit 0 while clearing the top 13
            // bits, and River yields 0. Any other street throws ArgumentException.
            switch (street)
            {
                case Poker.Streets.Flop:
                    return (boardMask << 26);
                case Poker.Streets.Turn:
                    return (((boardMask << 13) >> 13));
                case Poker.Streets.River:
                    return boardMask >> 26;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
