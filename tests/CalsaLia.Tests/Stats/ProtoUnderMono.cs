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
        /// <summary>
        /// One lock for both methods. The test of whether a type is known and its Add must not
        /// interleave on the process-wide RuntimeTypeModel.Default.
        /// </summary>
        private static readonly object Sync = new object();

        public static void AddByMembers(params Type[] types)
        {
            lock (Sync)
                foreach (var type in types.Where(t => !RuntimeTypeModel.Default.GetTypes().Cast<MetaType>().Any(m => m.Type == t)))
                {
                    // With applyDefaultBehaviour false, protobuf-net reads none of the type's
                    // attributes or methods itself; only the members added below are known.
                    var meta = RuntimeTypeModel.Default.Add(type, false);
                    foreach (var member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                 .Where(m => m is FieldInfo || m is PropertyInfo))
                    {
                        var attr = member.GetCustomAttribute<ProtoMemberAttribute>();
                        if (attr != null)
                            {
                            meta.Add(attr.Tag, member.Name);
                            // Only the tag, the member name and IsRequired are carried over from
                            // the attribute. Its other settings stay at their defaults.
                            meta[attr.Tag].IsRequired = attr.IsRequired;
                        }
                    }
                }
        }

        /// <summary>
        /// The entities the tests save (an expression stat; a range report, whose saved header holds its custom filter and
        /// popup; a player alias), each with its bases, all at once: protobuf-net makes a base's serializer with its sub-types' at the
        /// first save, and takes no new sub-type after it.
        /// </summary>
        public static void AddSavedEntities()
        {
            // C# locks are reentrant, so the nested AddByMembers and AddWithBaseTypes calls take
            // Sync again without blocking.
            lock (Sync)
            {
                // These go in first, so that when the entities' members reach these types,
                // protobuf-net finds them already known.
                AddByMembers(typeof(ZenreVex.Model.ActionInFilter), typeof(ZenreVex.Model.HandStrengthFilter));
                foreach (var type in new[] { typeof(ZenreVex.Model.ExpressionStat), typeof(ZenreVex.RangeResearch.RangeReport), typeof(ZenreVex.Model.Filter), typeof(ZenreVex.Model.Popup), typeof(ZenreVex.Model.PlayerAlias) })
                    AddWithBaseTypes(type);
            }
        }

        /// <summary>
        /// The contract type with the contract types it derives from (a MultiEntity's ProtoObject and MultiEntity), each
        /// by its own members and joined by the ProtoInclude that names the type below it: their other sub-types
        /// (TextCellContent's HorizontalAlignment...) hold WPF types. Given only by its own members, a type leaves its
        /// bases' members out, and an entity reads back with id 0 and no name.
        /// </summary>
        public static void AddWithBaseTypes(Type type)
        {
            lock (Sync)
            {
                var chain = new System.Collections.Generic.List<Type>();
                // chain[0] is the type itself, then each base in turn. The walk stops at the first
                // base that does not itself carry ProtoContract; inherited attributes are not
                // counted.
                for (var t = type; t != null && t.GetCustomAttribute<ProtoContractAttribute>(false) != null; t = t.BaseType)
                    chain.Add(t);

                // Known types are skipped here, but their ProtoInclude links are still checked
                // below.
                foreach (var t in chain.Where(t => !RuntimeTypeModel.Default.GetTypes().Cast<MetaType>().Any(m => m.Type == t)))
                {
                    var meta = RuntimeTypeModel.Default.Add(t, false);
                    // DeclaredOnly: each type of the chain gives only its own members, because
                    // every base has its own MetaType.
                    foreach (var member in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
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

                // Each base is joined to the type just below it. A link already there is skipped,
                // so calling this again for the same type adds nothing.
                for (var i = 1; i < chain.Count; i++)
                {
                    var meta = RuntimeTypeModel.Default[chain[i]];
                    if (meta.GetSubtypes().Any(s => s.DerivedType.Type == chain[i - 1]))
                        continue;
                    // Single throws unless the base carries exactly one ProtoInclude naming that
                    // type.
                    var include = chain[i].GetCustomAttributes<ProtoIncludeAttribute>(false).Single(x => x.KnownType == chain[i - 1]);
                    meta.AddSubType(include.Tag, chain[i - 1]);
                }
            }
        }
    }
}
