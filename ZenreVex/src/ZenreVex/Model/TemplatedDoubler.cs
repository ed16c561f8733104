/*
 * Three protobuf MultiEntity wrappers each hold a border, font or background value. Each Convert
 * builds a new wrapper around the value it is given and ignores the instance it is called on.
 */
using System;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model {
    [ProtoContract]
    [Serializable]
    public class TemplatedBorder : MultiEntity, IConverter<BorderOptions, TemplatedBorder> {
        [ProtoMember(1)]
        public BorderOptions BorderOptions;

        public TemplatedBorder Convert(BorderOptions obj) {
            return new TemplatedBorder { BorderOptions = obj };
        }
    }

    [ProtoContract]
    [Serializable]
    public class TemplatedFont : MultiEntity, IConverter<FontOptions, TemplatedFont> {
        [ProtoMember(1)]
        public FontOptions FontOptions;

        public TemplatedFont Convert(FontOptions obj) {
            return new TemplatedFont { FontOptions = obj };
        }
    }

    /// <summary>
    /// This wrapper lacks the Serializable attribute that the other two carry.
    /// </summary>
    [ProtoContract]
    public class TemplatedBackground : MultiEntity, IConverter<string, TemplatedBackground> {
        [ProtoMember(1)]
        public string Background;

        public TemplatedBackground Convert(string obj) {
            return new TemplatedBackground { Background = obj };
        }
    }
}
