/*
 * Protobuf-marked stage of a hand: Preflop = 0, Postflop = 1.
 */
using ProtoBuf;

namespace ZenreVex.Poker
{
    [ProtoContract]
    public enum HandStage
    {
        Preflop,
        Postflop
    }
}
