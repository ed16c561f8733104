using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server about the newest version, telling it the client's.</summary>
    [ProtoContract]
    public class VersionInfoRequest : IRequestClientPacket<VersionInfo>
    {
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }

        /// <summary>
        /// The client's version as text, for the server to set IsRequired and IsUnsupported by.
        /// </summary>
        [ProtoMember(2)]
        public string CurrentClientVersion { get; set; }
    }
}
