/*
 * Defines the turn texture flags as a ulong flags enum marked as a protobuf contract; one value
 * combines features with bitwise OR, for example AllFourCardsOfOneSuit | TurnCardA = 16 + 2048 =
 * 2064. The groups cover board pattern, suits, connectedness, turn card rank, high card and second
 * card.
 */
using ProtoBuf;
using System;

namespace ZenreVex.Model
{
    [ProtoContract]
    [Flags]
    public enum TurnBoard : ulong
    {
        /// <summary>
        /// None is 0, so compare to it for equality rather than masking with it.
        /// </summary>
        None = 0,
        xxyz = 1,
        xxyy = 2,
        xxxy = 4,
        xxxx = 8,
        AllFourCardsOfOneSuit       = 16,
        TurnIsTheThirdCardOfSuit    = 32,
        FourDifferentSuitOnBoard    = 64,
        AllFourCardsInRow           = 128,
        AllFourCardsInRowWithGap    = 256,
        TurnIsAnOverCard            = 512,
        AtLeast2CardsWith1Gap       = 1024,
        TurnCardA                   = 2048,
        TurnCardK                   = 4096,
        TurnCardQ                   = 8192,
        TurnCardJ                   = 16384,
        TurnCardT                   = 32768,
        TurnCard9                   = 65536,
        TurnCard8                   = 131072,
        TurnCard72                  = 262144,

        HighCardA                   = 524288,
        HighCardK                   = 1048576,
        HighCardQ                   = 2097152,
        HighCardJ                   = 4194304,
        HighCardT                   = 8388608,
        HighCard9                   = 16777216,
        HighCard8                   = 33554432,
        HighCard72                  = 67108864,

        SecondCardK                 = 134217728,
        SecondCardQ                 = 268435456,
        SecondCardJ                 = 536870912,
        SecondCardT                 = 1073741824,
        /// <summary>
        /// SecondCard9 is 2^31, and SecondCard8 and SecondCard72 reach 2^32 and 2^33, past 32 bits,
        /// which the ulong base allows.
        /// </summary>
        SecondCard9                 = 2147483648,
        SecondCard8                 = 4294967296,
        SecondCard72                = 8589934592,
    }
}
