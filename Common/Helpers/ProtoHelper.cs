using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>protobuf-net round trips to bytes and text (the database columns, the command line of helper programs).</summary>
    public static class ProtoHelper
    {
        public static byte[] SerializeToBytes<T>(this T value, RuntimeTypeModel model = null)
        {
            using (var stream = new MemoryStream())
            {
                (model ?? RuntimeTypeModel.Default).Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(this byte[] bytes, RuntimeTypeModel model = null)
        {
            using (var stream = new MemoryStream(bytes))
                return (T)(model ?? RuntimeTypeModel.Default).Deserialize(stream, null, typeof(T));
        }

        /// <summary>The object from its protobuf bytes given as base64 text (SerializeToString's result).</summary>
        public static T Deserialize<T>(string base64, RuntimeTypeModel model = null)
        {
            return Deserialize<T>(Convert.FromBase64String(base64), model);
        }

        /// <summary>Whether the two objects serialize to the same protobuf bytes (the same data in the contract).</summary>
        public static bool EqualsByProto<T>(this T value, T other)
        {
            if (ReferenceEquals(value, other)) return true;
            if (value == null || other == null) return false;
            var bytes = SerializeToBytes(value);
            var otherBytes = SerializeToBytes(other);
            if (bytes.Length != otherBytes.Length) return false;
            for (var i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] != otherBytes[i]) return false;
            }
            return true;
        }

        /// <summary>The object's protobuf bytes as base64 text.</summary>
        public static string SerializeToString<T>(this T value, RuntimeTypeModel model = null)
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
