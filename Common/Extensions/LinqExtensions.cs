using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Common
{
    public static class LinqExtensions
    {
        /// <summary>Whether any item matches.</summary>
        public static bool Contains<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items.Any(predicate);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>The enumerator's items as a sequence that can be enumerated again: each enumeration resets it and reads it anew.</summary>
        public static IEnumerable<T> ToRepeatableIEnumerable<T>(this IEnumerator<T> enumerator)
        {
            enumerator.Reset();
            while (enumerator.MoveNext())
                yield return enumerator.Current;
        }

        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items)
        {
            return items.Where(x => x != null);
        }

        /// <summary>The items that differ from the value.</summary>
        public static IEnumerable<T> NotEqual<T>(this IEnumerable<T> items, T value)
        {
            var comparer = EqualityComparer<T>.Default;
            return items.Where(x => !comparer.Equals(x, value));
        }

        /// <summary>Sorts the list in place by the key (items with equal keys keep their order) and returns it.</summary>
        public static List<T> SortBy<T, TKey>(this List<T> list, Func<T, TKey> key)
        {
            var sorted = list.OrderBy(key).ToList();
            list.Clear();
            list.AddRange(sorted);
            return list;
        }

        /// <summary>Sorts the list in place by the key, the greatest first as the comparer orders them (items with equal keys keep their order), and returns it.</summary>
        public static List<T> SortByDesc<T, TKey>(this List<T> list, Func<T, TKey> key, IComparer<TKey> comparer = null)
        {
            var sorted = list.OrderByDescending(key, comparer ?? Comparer<TKey>.Default).ToList();
            list.Clear();
            list.AddRange(sorted);
            return list;
        }

        /// <summary>The item with the smallest key; default(T) for no items.</summary>
        public static T WithMinValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var comparer = Comparer<TKey>.Default;
            var found = false;
            T best = default(T);
            TKey bestKey = default(TKey);
            foreach (var item in items)
            {
                var k = key(item);
                if (!found || comparer.Compare(k, bestKey) < 0)
                {
                    best = item;
                    bestKey = k;
                    found = true;
                }
            }
            return best;
        }

        /// <summary>The item with the largest key; default(T) for no items.</summary>
        public static T WithMaxValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var comparer = Comparer<TKey>.Default;
            var found = false;
            T best = default(T);
            TKey bestKey = default(TKey);
            foreach (var item in items)
            {
                var k = key(item);
                if (!found || comparer.Compare(k, bestKey) > 0)
                {
                    best = item;
                    bestKey = k;
                    found = true;
                }
            }
            return best;
        }

        /// <summary>The items as text, each through the selector (ToString when none), joined by the separator.</summary>
        public static string AggregateToStr<T>(this IEnumerable<T> items, Func<T, string> selector = null, string separator = "")
        {
            var builder = new StringBuilder();
            foreach (var item in items)
            {
                if (builder.Length > 0) builder.Append(separator);
                builder.Append(selector != null ? selector(item) : item?.ToString());
            }
            return builder.ToString();
        }

        /// <summary>The items as text joined by the separator.</summary>
        public static string AggregateToStr<T>(this IEnumerable<T> items, string separator)
        {
            return items.AggregateToStr(null, separator);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        public static ObservableCollection<TResult> ToObservableCollection<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return new ObservableCollection<TResult>(items.Select(selector));
        }

        /// <summary>The items up to the first one whose reading throws; the exception goes to onError (when given).</summary>
        public static IEnumerable<T> CatchExceptions<T>(this IEnumerable<T> items, Action<Exception> onError = null)
        {
            using (var enumerator = items.GetEnumerator())
            {
                while (true)
                {
                    T current;
                    try
                    {
                        if (!enumerator.MoveNext()) yield break;
                        current = enumerator.Current;
                    }
                    catch (Exception ex)
                    {
                        onError?.Invoke(ex);
                        yield break;
                    }
                    yield return current;
                }
            }
        }

        /// <summary>Whether both hold the same items as many times each, in whatever order.</summary>
        public static bool ContainstSameElementsRegardlessOrder<T>(this IEnumerable<T> items, IEnumerable<T> other)
        {
            if (items == null || other == null) return ReferenceEquals(items, other);
            var counts = new Dictionary<T, int>();
            var nulls = 0;
            foreach (var item in items)
            {
                if (item == null) { nulls++; continue; }
                counts.TryGetValue(item, out var n);
                counts[item] = n + 1;
            }
            foreach (var item in other)
            {
                if (item == null) { nulls--; continue; }
                if (!counts.TryGetValue(item, out var n) || n == 0) return false;
                counts[item] = n - 1;
            }
            return nulls == 0 && counts.Values.All(n => n == 0);
        }

        /// <summary>Removes the items that match; returns how many were removed.</summary>
        public static int RemoveAll<T>(this ObservableCollection<T> collection, Func<T, bool> match)
        {
            var toRemove = collection.Where(match).ToList();
            foreach (var item in toRemove)
                collection.Remove(item);
            return toRemove.Count;
        }

        /// <summary>Removes the items that match from the collection; returns how many were removed.</summary>
        public static int Remove<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            var toRemove = collection.Where(match).ToList();
            foreach (var item in toRemove)
                collection.Remove(item);
            return toRemove.Count;
        }

        /// <summary>Removes the item when the collection holds it; returns whether it did.</summary>
        public static bool RemoveIfExists<T>(this ICollection<T> collection, T item)
        {
            return collection.Contains(item) && collection.Remove(item);
        }

        /// <summary>Whether no two items are equal.</summary>
        public static bool IsDistinct<T>(this IEnumerable<T> items)
        {
            var seen = new HashSet<T>();
            return items.All(seen.Add);
        }

        /// <summary>The items without repeats: two are the same when their keys are equal; hash is their hash code.</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key, Func<T, int> hash)
        {
            return items.Distinct(new ComparerLamda<T>(x => key(x), hash));
        }

        /// <summary>Every choice of count items out of the list, each in the list's order.</summary>
        public static IEnumerable<List<T>> GetCombo<T>(this List<T> items, int count)
        {
            if (count == 0)
            {
                yield return new List<T>();
                yield break;
            }
            for (var first = 0; first <= items.Count - count; first++)
            {
                foreach (var rest in items.GetRange(first + 1, items.Count - first - 1).GetCombo(count - 1))
                {
                    rest.Insert(0, items[first]);
                    yield return rest;
                }
            }
        }

        /// <summary>The smallest and the largest of the values (left as they are for no values).</summary>
        public static void GetMinMax(this List<int> values, ref int min, ref int max)
        {
            if (values.Count == 0) return;
            min = values.Min();
            max = values.Max();
        }

        /// <summary>Whether values that are all different make a run without gaps (such as 5, 3, 4, 6).</summary>
        public static bool IsInARowForDistinct(this List<int> values)
        {
            return values.Count > 0 && values.Max() - values.Min() == values.Count - 1;
        }
    }
}
