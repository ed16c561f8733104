using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    [Serializable]
    [ProtoContract]
    public class ColorRange
    {
        [ProtoMember(1)]
        public Range Range;
        [ProtoMember(2)]
        public string Color;
    }
}
