using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common
{
    public static class ReflectionExtensions
    {
        /// <summary>The public instance fields of the type that carry the attribute.</summary>
        public static IEnumerable<FieldInfo> GetFieldsWithAttribute<TAttribute>(this Type type) where TAttribute : Attribute
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.HasCustomAttribute<TAttribute>());
        }

        public static bool HasCustomAttribute<TAttribute>(this MemberInfo member) where TAttribute : Attribute
        {
            return member.IsDefined(typeof(TAttribute), true);
        }

        /// <summary>Copies to the target each public field of the source whose value differs from its value in a new T
        /// (lists are compared item by item).</summary>
        public static void CopyNonDefaultValuesTo<T>(this T source, T target) where T : new()
        {
            var defaults = new T();
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsInitOnly) continue;
                var value = field.GetValue(source);
                if (!AreEqual(value, field.GetValue(defaults)))
                    field.SetValue(target, value);
            }
        }

        private static bool AreEqual(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a is IEnumerable ea && b is IEnumerable eb && !(a is string))
                return Enumerable.SequenceEqual(Enumerable.Cast<object>(ea), Enumerable.Cast<object>(eb));
            return false;
        }
    }
}
