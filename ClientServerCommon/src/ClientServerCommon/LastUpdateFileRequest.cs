using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server's file port for the newest update; it answers with the file's length, then its bytes.</summary>
    [ProtoContract]
    public class LastUpdateFileRequest : IClientPacket
    {
        /// <summary>
        /// The answer is a length and raw bytes, not a packet, so ReadPacket can't read it.
        /// </summary>
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }
    }
}
