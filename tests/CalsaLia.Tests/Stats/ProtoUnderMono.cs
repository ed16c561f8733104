using System;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;

namespace CalsaLia.Tests.Stats
{
    // protobuf-net reads every method of a contract type when it first meets it; under Mono a method naming a WPF
    // type (ActionInFilter.GetDescriptionInlines) cannot be read, so such types are given to it by their members only.
    internal static class ProtoUnderMono
    {
        private static readonly object Sync = new object();

        public static void AddByMembers(params Type[] types)
        {
            lock (Sync)
                foreach (var type in types.Where(t => !RuntimeTypeModel.Default.GetTypes().Cast<MetaType>().Any(m => m.Type == t)))
                {
                    var meta = RuntimeTypeModel.Default.Add(type, false);
                    foreach (var member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                 .Where(m => m is FieldInfo || m is PropertyInfo))
                    {
                        var attr = member.GetCustomAttribute<ProtoMemberAttribute>();
                        if (attr != null)
                            {
                            meta.Add(attr.Tag, member.Name);
                            meta[attr.Tag].IsRequired = attr.IsRequired;
                        }
                    }
                }
        }
    }
}
