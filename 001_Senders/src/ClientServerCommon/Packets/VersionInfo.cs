using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The server's answer about versions: the newest, whether it must be installed, whether the client's is still served.</summary>
    [ProtoContract]
    public class VersionInfo : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public string CurrentVersion { get; set; }

        [ProtoMember(2)]
        public bool IsRequired { get; set; }

        [ProtoMember(3)]
        public bool IsUnsupported { get; set; }
    }
}
