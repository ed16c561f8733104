/*
 * Seat positions as single-bit flags, BB at bit 0 up to Straddle at bit 10; for example SB | BB =
 * 3.
 */
using System;
using ProtoBuf;

namespace ZenreVex.Poker
{
    [Flags]
    public enum Positions
    {
        None        = 0,
        Straddle    = 1 << 10,
        UTG         = 1 << 9,
        UTG1        = 1 << 8,
        UTG2        = 1 << 7,
        MP          = 1 << 6,
        MP1         = 1 << 5,
        MP2         = 1 << 4,
        CO          = 1 << 3,
        BTN         = 1 << 2,
        SB          = 1 << 1,
        BB          = 1 << 0,
    }
}
