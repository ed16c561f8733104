using System;
using System.Collections.Concurrent;
using System.Linq;

namespace ZenreVex.Common
{
    /// <summary>
    /// Attribute of type TAttribute that stands on each value of TEnum (or null), read once by reflection.
    /// </summary>
    public class EnumAttributesCache<TEnum, TAttribute>
        where TEnum : struct
        where TAttribute : Attribute
    {
        private readonly ConcurrentDictionary<TEnum, TAttribute> cache = new ConcurrentDictionary<TEnum, TAttribute>();

        public TAttribute GetValue(TEnum value)
        {
            // On concurrent first calls the lookup may run more than once, but only one result is
            // kept. A null result is cached like any other.
            return cache.GetOrAdd(value, x =>
            {
                // A value that names no field, such as an undefined number, finds no field and so
                // gives null.
                var field = typeof(TEnum).GetField(x.ToString());
                return field?.GetCustomAttributes(typeof(TAttribute), false).OfType<TAttribute>().FirstOrDefault();
            });
        }
    }
}
