/*
 * Writes structured entries to a SmartInspect Session. One method logs a dictionary whose values
 * are lists of entity ids, showing each id as a Filter name. Another dumps an object's public
 * properties and fields through reflection. LogObjectByAttrtibutes builds attribute-based filters
 * and hands the dump to LogObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public static class LogExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogMultiEntityDictionary<T>(this Session logSession, string title,
                                              Dictionary<T, List<int>> dic, Level level)
        {
            // Each id is resolved through MultyEntityExtensions.GetEntity to a Filter. Its name
            // plus a newline is passed to AggregateToStr, so each key ends up with one text value.
            logSession.LogDictionary(level, title, dic.ToDictionary(kv => kv.Key,
                kv => kv.Value.AggregateToStr(x => MultyEntityExtensions.GetEntity<Filter>(x).Name + "\n")));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogHandInitialDisplayData(this Session logSession, Hand hand, Level level = Level.Verbose)
        {
        }

        /// <summary>
        /// Может проливать свойства класса в лог SI, <br/>
        /// только те свойства которым соответствует хотя бы один из атрибутов
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogObjectByAttrtibutes<T>(this Session ses, string title, T obj,
                                             params Type[] attributesToLog)
        {
            // A member is logged when one of its attributes has a runtime type that exactly
            // matches a requested type, so derived attribute types do not match. If the list is
            // empty, or if it contains CodeInfoAttribute, no member passes and the entry is empty.
            LogObject(ses, title, obj,
                x => x.GetCustomAttributes().Any(y => attributesToLog.Contains(y.GetType()) &&
                                                      !attributesToLog.Contains(typeof (CodeInfoAttribute))),
                x => x.GetCustomAttributes().Any(y => attributesToLog.Contains(y.GetType()) &&
                                                      !attributesToLog.Contains(typeof (CodeInfoAttribute))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogObject<T>(this Session ses, string title, T obj,
                                        Func<PropertyInfo, bool> toLogProperty,
                                        Func<FieldInfo, bool> toLogField)
        {
            // The reflection work runs only when the session level is at or below Debug.
            if (ses.Level <= Level.Debug)
            {
                var c = new ValueListViewerContext();
                // Members come from the static type T, not from obj.GetType(), so members declared
                // only on a derived runtime type are skipped. A null filter logs every member.
                foreach (var prop in typeof (T).GetProperties())
                {
                    if (toLogProperty != null && !toLogProperty(prop))
                        continue;
                    c.AppendKeyValue(prop.Name, prop.GetValue(obj));
                }
                foreach (var fld in typeof (T).GetFields())
                {
                    if (toLogField != null && !toLogField(fld))
                        continue;
                    c.AppendKeyValue(fld.Name, fld.GetValue(obj));
                }

                // All the collected members are sent as one Object entry under the title.
                ses.LogCustomContext(title, LogEntryType.Object, c);
            }
        }
    }
}
