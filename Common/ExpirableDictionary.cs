using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>
    /// A dictionary whose entries last a given time from when they were added: older ones are not found and are
    /// dropped as new ones come. Adding a key that is there replaces its value.
    /// </summary>
    public class ExpirableDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> items = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();
        private readonly TimeSpan lifetime;

        public ExpirableDictionary(TimeSpan lifetime)
        {
            this.lifetime = lifetime;
        }

        public int Count => items.Count;

        public void Add(TKey key, TValue value)
        {
            var now = DateTime.UtcNow;
            foreach (var expired in items.Where(x => now - x.Value.Key > lifetime).Select(x => x.Key).ToList())
                items.Remove(expired);
            items[key] = new KeyValuePair<DateTime, TValue>(now, value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if (items.TryGetValue(key, out var entry) && DateTime.UtcNow - entry.Key <= lifetime)
            {
                value = entry.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }
    }
}
