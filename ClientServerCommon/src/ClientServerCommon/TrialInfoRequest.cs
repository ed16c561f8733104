using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server about the trial of the machine in the header.</summary>
    [ProtoContract]
    public class TrialInfoRequest : IRequestClientPacket<TrialInfoAnswer>
    {
        /// <summary>
        /// The server answers with a TrialInfoAnswer.
        /// </summary>
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }
    }
}
