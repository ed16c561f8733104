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

        public Dictionary<TKey, TValue> CachedItems { get; } = new Dictionary<TKey, TValue>();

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

        /// <summary>The cached item of the key; default when it is not cached (nothing is loaded).</summary>
        public TValue FindItem(TKey key)
        {
            lock (CachedItems)
                return CachedItems.TryGetValue(key, out var item) ? item : default(TValue);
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

    /// <summary>A span of time from StartDate to EndDate (both included).</summary>
    public class DateRange
    {
        public DateRange(DateTime start, DateTime end)
        {
            StartDate = start;
            EndDate = end;
        }

        public DateTime StartDate { get; }

        public DateTime EndDate { get; }

        public bool Contains(DateTime date)
        {
            return date >= StartDate && date <= EndDate;
        }

        /// <summary>Whether the span from start to end has a moment in this range.</summary>
        public bool Intersects(DateTime start, DateTime end)
        {
            return start <= EndDate && end >= StartDate;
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

        /// <summary>Whether the two times are at most the given milliseconds apart (file times read back from the database).</summary>
        public static bool AlmostEqual(this DateTime value, DateTime other, double milliseconds)
        {
            return Math.Abs((value - other).TotalMilliseconds) <= milliseconds;
        }
    }
}
