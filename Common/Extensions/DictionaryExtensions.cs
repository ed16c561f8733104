using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class DictionaryExtensions
    {
        /// <summary>Whether both dictionaries hold the same keys with equal values (null counts as empty).</summary>
        public static bool ContainsEqualItems<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> other)
        {
            var count = dictionary?.Count ?? 0;
            if (count != (other?.Count ?? 0)) return false;
            if (count == 0) return true;
            var comparer = EqualityComparer<TValue>.Default;
            foreach (var kv in dictionary)
            {
                if (!other.TryGetValue(kv.Key, out var value) || !comparer.Equals(kv.Value, value)) return false;
            }
            return true;
        }

        /// <summary>The dictionary's items split into the given number of dictionaries of about equal size
        /// (fewer when it holds fewer items).</summary>
        public static IEnumerable<Dictionary<TKey, TValue>> SplitOn<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, int chunksCount)
        {
            if (chunksCount < 1) throw new ArgumentOutOfRangeException(nameof(chunksCount));
            var chunkSize = (dictionary.Count + chunksCount - 1) / chunksCount;
            var chunk = new Dictionary<TKey, TValue>(dictionary.Comparer);
            foreach (var kv in dictionary)
            {
                chunk.Add(kv.Key, kv.Value);
                if (chunk.Count == chunkSize)
                {
                    yield return chunk;
                    chunk = new Dictionary<TKey, TValue>(dictionary.Comparer);
                }
            }
            if (chunk.Count > 0)
                yield return chunk;
        }

        /// <summary>The value under the key, or default(TValue) when there is none.</summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return key != null && dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }

        public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>Adds the value under the key unless the key is there already; returns whether it added.</summary>
        public static bool AddIfNotExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key)) return false;
            dictionary.Add(key, value);
            return true;
        }

        /// <summary>The value under the key; a new one is made and stored when there is none.</summary>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = new TValue();
                dictionary[key] = value;
            }
            return value;
        }

        public static void AddOrAddToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var list))
                dictionary[key] = list = new List<TValue>();
            list.Add(value);
        }

        /// <summary>Appends the text to the one under the key, or puts it there when there is none.</summary>
        public static void AddOrAddToStr<TKey>(this IDictionary<TKey, string> dictionary, TKey key, string value)
        {
            dictionary[key] = dictionary.TryGetValue(key, out var text) ? text + value : value;
        }

        public static void AddOrInsertToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, int index, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var list))
                dictionary[key] = list = new List<TValue>();
            list.Insert(Math.Min(index, list.Count), value);
        }

        /// <summary>Removes the entry under the key when there is one; returns whether it did.</summary>
        public static bool RemoveIfExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.ContainsKey(key) && dictionary.Remove(key);
        }

        /// <summary>Removes the entries that match; returns how many were removed.</summary>
        public static int RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, bool> match)
        {
            var keys = dictionary.Where(match).Select(p => p.Key).ToList();
            foreach (var key in keys)
                dictionary.Remove(key);
            return keys.Count;
        }

        /// <summary>Removes the first entry holding the value; returns whether there was one.</summary>
        public static bool RemoveFirstValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value)
        {
            var comparer = EqualityComparer<TValue>.Default;
            foreach (var pair in dictionary.Where(p => comparer.Equals(p.Value, value)))
                return dictionary.Remove(pair.Key);
            return false;
        }
    }
}
