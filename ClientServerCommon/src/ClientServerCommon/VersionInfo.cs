using System.Collections.Generic;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The server's answer about versions: the newest, whether it must be installed, whether the client's is still served,
    /// the download pages of the side software.</summary>
    [ProtoContract]
    public class VersionInfo : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public string CurrentVersion { get; set; }

        /// <summary>
        /// An answer without this field reads as false, so it never forces an install.
        /// </summary>
        [ProtoMember(2)]
        public bool IsRequired { get; set; }

        [ProtoMember(3)]
        public bool IsUnsupported { get; set; }

        /// <summary>The download pages of the side software, by name (as ExternalUrlProvider names them).</summary>
        [ProtoMember(4)]
        public Dictionary<string, string> Links { get; set; }
    }
}
