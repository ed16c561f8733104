using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server about the licence of the serial key in the header.</summary>
    [ProtoContract]
    public class LicenseInfoRequest : IRequestClientPacket<LicenseInfoAnswer>
    {
        /// <summary>
        /// The server answers with a LicenseInfoAnswer.
        /// </summary>
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }
    }
}
