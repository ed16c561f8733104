using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>protobuf-net round trips to bytes and text (the database columns, the command line of helper programs).</summary>
    public static class ProtoHelper
    {
        public static byte[] SerializeToBytes<T>(T value, RuntimeTypeModel model = null)
        {
            using (var stream = new MemoryStream())
            {
                (model ?? RuntimeTypeModel.Default).Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] bytes, RuntimeTypeModel model = null)
        {
            using (var stream = new MemoryStream(bytes))
                return (T)(model ?? RuntimeTypeModel.Default).Deserialize(stream, null, typeof(T));
        }

        public static T Deserialize<T>(string base64, RuntimeTypeModel model = null) => Deserialize<T>(Convert.FromBase64String(base64), model);

        /// <summary>The object's protobuf bytes as base64 text.</summary>
        public static string SerializeToString<T>(T value, RuntimeTypeModel model = null)
        {
            return Convert.ToBase64String(SerializeToBytes(value, model));
        }

        /// <summary>The object's bytes preceded by its field number (the type's id) and length, as a message on a stream.</summary>
        public static byte[] SerializeWithLengthPrefix<T>(T value, int typeId)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.SerializeWithLengthPrefix(stream, value, PrefixStyle.Base128, typeId);
                return stream.ToArray();
            }
        }
    }
}
