/*
 * Identifies the sending client in each client packet's Header; the constructor fills every field
 * but the session id, and protobuf-net carries them by the numbers given.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Who sends a packet: the machine, its serial key, packs and version, and the session the key exchange opened.</summary>
    [ProtoContract(SkipConstructor = true)]
    public class ClientPacketHeader
    {
        /// <summary>
        /// Received headers skip this constructor (SkipConstructor), so a field missing from the
        /// message keeps its default, such as a null UsedPacksIds.
        /// </summary>
        public ClientPacketHeader(string fingerPrint, Guid? serialKey, string email, string machineName, List<string> usedPacksIds, ClientVersionInfo version)
        {
            FingerPrint = fingerPrint;
            SerialKey = serialKey;
            Email = email;
            MachineName = machineName;
            UsedPacksIds = usedPacksIds;
            Version = version;
        }

        /// <summary>
        /// The constructor leaves this as Guid.Empty until the key exchange's session id is
        /// assigned.
        /// </summary>
        [ProtoMember(1)]
        public Guid SessionId { get; set; }

        [ProtoMember(2)]
        public string FingerPrint { get; set; }

        [ProtoMember(3)]
        public Guid? SerialKey { get; set; }

        [ProtoMember(4)]
        public string Email { get; set; }

        [ProtoMember(5)]
        public string MachineName { get; set; }

        [ProtoMember(6)]
        public List<string> UsedPacksIds { get; set; }

        [ProtoMember(7)]
        public ClientVersionInfo Version { get; set; }
    }
}
