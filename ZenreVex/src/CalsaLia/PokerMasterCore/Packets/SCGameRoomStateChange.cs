using ProtoBuf;

namespace CalsaLia.PokerMasterCore.Packets
{
    /// <summary>
    /// The PokerMaster server's packet (read from the client's captured traffic) that tells a change of a game room's state,
    /// one of those a hand is built from. Of its contents the product's files read the number of the hand it belongs to.
    /// </summary>
    [ProtoContract]
    public class SCGameRoomStateChange
    {
        /// <summary>
        /// Protobuf field 1 of the server's message; the number must stay 1 for the packets to
        /// deserialize.
        /// </summary>
        [ProtoMember(1)]
        public long GameNumber;
    }
}
