/*
 * Protobuf-serialized pair: the seat number preferred at tables of size TableSize.
 */
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ProtoContract]
    [ViewModel(typeof(PreferedSeatOptionViewModel))]
    public partial class PreferedSeatOption
    {
        [ProtoMember(1)] public int TableSize;

        [ProtoMember(2)] public int PreferedSeat;
    }
}
