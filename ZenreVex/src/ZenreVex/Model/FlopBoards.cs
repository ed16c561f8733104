/*
 * Holds per-street board length constants and the flop texture flags. FlopBoard is a ulong-based
 * flags enum marked as a protobuf contract, so one value combines several features with bitwise
 * OR, for example AllThreeCardsOfOneSuit | HighCardA = 8 + 2048 = 2056.
 */
using System;

namespace ZenreVex.Model
{
    public static class BoardLengths
    {
        public const int Flop = 23;
        public const int Turn = 13;
        public const int River = 13;


    }

    [ProtoBuf.ProtoContract]
    [Flags]
    public enum FlopBoard : ulong
    {
        /// <summary>
        /// None is 0, so test for it with equality; a bitwise AND against None is always zero.
        /// </summary>
        None = 0,
        ThreeOnBoard                   = 1,
        BoardPairedAboveThirdCard      = 2,
        BoardPairedBelowThirdCard      = 4,
        AllThreeCardsOfOneSuit         = 8,
        ExactlyTwoCardsOfOneSuit       = 16,
        AllThreeCardsOfDifferrentSuit  = 32,
        AllThreeCardsInARow            = 64,
        CardsAreInARow1Gap             = 128,
        CardsAreInARow2Gap             = 256,
        AnyTwoCardsAreConnected        = 512,
        TwoCardsAreGapped              = 1024,
        HighCardA                      = 2048,
        HighCardK                      = 4096,
        HighCardQ                      = 8192,
        HighCardJ                      = 16384,
        HighCardT                      = 32768,
        HighCard9                      = 65536,
        HighCard8                      = 131072,
        HighCard72                     = 262144,

        /// <summary>
        /// Second-card flags start at K and third-card flags at Q, and each group ends in a 72
        /// member.
        /// </summary>
        SecondCardK                    = 524288,
        SecondCardQ                    = 1048576,
        SecondCardJ                    = 2097152,
        SecondCardT                    = 4194304,
        SecondCard9                    = 8388608,
        SecondCard8                    = 16777216,
        SecondCard72                   = 33554432,

        ThirdCardQ                     = 67108864,
        ThirdCardJ                     = 134217728,
        ThirdCardT                     = 268435456,
        ThirdCard9                     = 536870912,
        ThirdCard8                     = 1073741824,
        /// <summary>
        /// ThirdCard72 is 2^31 = 2147483648, past int.MaxValue, which needs the ulong base.
        /// </summary>
        ThirdCard72                    = 2147483648,
    }
}
