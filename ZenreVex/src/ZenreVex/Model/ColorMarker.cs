/*
 * Serializable color marker whose protobuf member numbers 1 to 4 fix the wire layout, so
 * renumbering them breaks reading data stored earlier.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract, Serializable]
    public class ColorMarker
    {
        [ProtoMember(1)]
        public Guid Id;

        [ProtoMember(2)]
        public string Color { get; set; }

        [ProtoMember(3)]
        public string Description { get; set; }

        [ProtoMember(4)]
        public bool IsReg { get; set; }
    }
}
