using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Items kept in memory by key: GetItem gives the cached item, or loads it (LoadItem: the loader given, or an override)
    /// and keeps it. CachedItems is the lock the derived caches take around their own work on the items.
    /// </summary>
    public class KeyValueCache<TKey, TValue>
    {
        public KeyValueCache()
        {
        }

        public KeyValueCache(IItemLoader<TKey, TValue> loader)
        {
            Loader = loader;
        }

        public IItemLoader<TKey, TValue> Loader { get; set; }

        protected Dictionary<TKey, TValue> CachedItems { get; } = new Dictionary<TKey, TValue>();

        /// <summary>Loads the item of the key (not from the cache).</summary>
        public virtual TValue LoadItem(TKey key)
        {
            if (Loader == null)
                throw new InvalidOperationException($"{GetType().Name} has no loader for its items.");
            return Loader.LoadItem(key);
        }

        /// <summary>The cached item of the key; when there is none, the loaded one, kept unless it is null.</summary>
        public TValue GetItem(TKey key)
        {
            lock (CachedItems)
            {
                if (CachedItems.TryGetValue(key, out var item))
                    return item;
                item = LoadItem(key);
                if (item != null)
                    CachedItems[key] = item;
                return item;
            }
        }

        public void AddToCache(TKey key, TValue item)
        {
            lock (CachedItems)
                CachedItems[key] = item;
        }

        public void Clear()
        {
            lock (CachedItems)
                CachedItems.Clear();
        }
    }

    /// <summary>A reference to an object that is shared by its holders: setting Value changes it for all of them.</summary>
    public class ObjectReference<T>
    {
        public ObjectReference(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }

    /// <summary>Compares items of T by a key taken from each: as equal when the keys are equal (with the hash code
    /// function given, else the key's), and in the keys' order (ascending unless told otherwise).</summary>
    public class ComparerLamda<T> : IEqualityComparer<T>, IComparer<T>
    {
        private readonly Func<T, object> key;
        private readonly Func<T, int> hashCode;
        private readonly bool ascending;

        public ComparerLamda(Func<T, object> key, Func<T, int> hashCode = null, bool ascending = true)
        {
            this.key = key ?? throw new ArgumentNullException(nameof(key));
            this.hashCode = hashCode;
            this.ascending = ascending;
        }

        public bool Equals(T x, T y)
        {
            if (x == null || y == null) return x == null && y == null;
            return object.Equals(key(x), key(y));
        }

        public int GetHashCode(T obj)
        {
            if (obj == null) return 0;
            return hashCode != null ? hashCode(obj) : key(obj)?.GetHashCode() ?? 0;
        }

        public int Compare(T x, T y)
        {
            if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
            var result = Comparer<object>.Default.Compare(key(x), key(y));
            return ascending ? result : -result;
        }
    }

    /// <summary>A span of time from Start to End (both included).</summary>
    public class DateRange
    {
        public DateRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }

        public bool Contains(DateTime date)
        {
            return date >= Start && date <= End;
        }

        /// <summary>Whether the span from start to end has a moment in this range.</summary>
        public bool Intersects(DateTime start, DateTime end)
        {
            return start <= End && end >= Start;
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>Midnight of the first day of the date's week, the week beginning on <paramref name="firstDay"/>.</summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek firstDay)
        {
            var diff = (7 + (date.DayOfWeek - firstDay)) % 7;
            return date.Date.AddDays(-diff);
        }
    }
}
