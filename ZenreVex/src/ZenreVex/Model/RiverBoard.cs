/*
 * Defines the river texture flags as a ulong flags enum marked as a protobuf contract, so one
 * value combines several features with bitwise OR, for example StraightOnBoard | RiverCardA = 128
 * + 1024 = 1152. The groups cover board pattern, flush cards, straights, river card rank, high
 * card and second card.
 */
using ProtoBuf;
using System;

namespace ZenreVex.Model
{
    [ProtoContract]
    [Flags]
    public enum RiverBoard : ulong
    {
        /// <summary>
        /// None is 0, so check it by equality; a bitwise AND against it is always zero.
        /// </summary>
        None = 0,
        xxyyz                       = 1,
        xxxyz                       = 2,
        xxxyy                       = 4,
        xxxxy                       = 8,
        FiveFlushCardOnBoard        = 16,
        FourFlushCardsOnBoard       = 32,
        ThirdCardToFlush            = 64,
        StraightOnBoard             = 128,
        FourCardInRowWith1Gap       = 256,
        RiverIsOvercard             = 512,
        RiverCardA                  = 1024,
        RiverCardK                  = 2048,
        RiverCardQ                  = 4096,
        RiverCardJ                  = 8192,
        RiverCardT                  = 16384,
        RiverCard9                  = 32768,
        RiverCard8                  = 65536,
        RiverCard72                 = 131072,

        HighCardA                   = 262144,
        HighCardK                   = 524288,
        HighCardQ                   = 1048576,
        HighCardJ                   = 2097152,
        HighCardT                   = 4194304,
        HighCard9                   = 8388608,
        HighCard8                   = 16777216,
        HighCard72                  = 33554432,

        SecondCardK                 = 67108864,
        SecondCardQ                 = 134217728,
        SecondCardJ                 = 268435456,
        SecondCardT                 = 536870912,
        SecondCard9                 = 1073741824,
        SecondCard8                 = 2147483648,
        /// <summary>
        /// SecondCard72 is 2^32 = 4294967296 and FourCardsInARow is 2^33, both beyond 32 bits,
        /// hence the ulong base.
        /// </summary>
        SecondCard72                = 4294967296,

        FourCardsInARow             = 8589934592,
    }
}
