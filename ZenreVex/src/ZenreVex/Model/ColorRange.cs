/*
 * Serializable pairing of a numeric Range with a color string; the protobuf member numbers 1 and 2
 * fix where each field sits on the wire.
 */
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

        public ColorRange()
        {
        }

        public ColorRange(double left, double right, string color)
        {
            Range = new Range(left, right);
            Color = color;
        }
    }
}
