using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common.ObjectCopier
{
    /// <summary>Makes deep copies of objects.</summary>
    public interface IObjectCopier
    {
        T Clone<T>(T source);
    }

    public static class ObjectCopierHelper
    {
        /// <summary>The copier for objects of the type: the protobuf copier when protobuf-net can serialize the type,
        /// otherwise null.</summary>
        public static IObjectCopier GetCopier(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            return RuntimeTypeModel.Default.CanSerialize(type) ? new ObjectCopierProto() : null;
        }
    }
}

namespace Common
{
    using Common.ObjectCopier;

    /// <summary>Deep copies through a protobuf-net round trip (the [ProtoContract] members are copied).</summary>
    public class ObjectCopierProto : IObjectCopier
    {
        public T Clone<T>(T source)
        {
            return source == null ? source : Serializer.DeepClone(source);
        }
    }

    public static class ObjectCopierExtensions
    {
        /// <summary>A deep copy of the object made through a protobuf-net round trip.</summary>
        public static T CloneByProto<T>(this T source)
        {
            return new ObjectCopierProto().Clone(source);
        }
    }
}
