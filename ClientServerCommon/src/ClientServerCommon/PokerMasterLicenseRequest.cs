using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server about the PokerMaster licence and trial of the client in the header.</summary>
    [ProtoContract]
    public class PokerMasterLicenseRequest : IRequestClientPacket<PokerMasterLicenseAnswer>
    {
        /// <summary>
        /// The server answers with a PokerMasterLicenseAnswer.
        /// </summary>
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }
    }
}
