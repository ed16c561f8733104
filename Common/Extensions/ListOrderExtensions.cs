using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class ListOrderExtensions
    {
        /// <summary>The item after the given one in the list; default(T) when it is the last or not in the list.</summary>
        public static T NextTo<T>(this IList<T> items, T item)
        {
            var index = items.IndexOf(item);
            return index >= 0 && index < items.Count - 1 ? items[index + 1] : default(T);
        }

        /// <summary>Turns the list round by count places: the item at i moves to (i + count) mod the length (count may be negative).</summary>
        public static void Shift<T>(this List<T> items, int count)
        {
            int n = items.Count;
            if (n == 0)
                return;

            count %= n;
            if (count < 0)
                count += n;
            if (count == 0)
                return;

            var copy = items.ToArray();
            for (int i = 0; i < n; i++)
                items[(i + count) % n] = copy[i];
        }

        /// <summary>The largest value of the selector over the items; default(TResult) for no items.</summary>
        public static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return items.Select(selector).DefaultIfEmpty().Max();
        }

        /// <summary>Whether at least count items match (it stops looking once they do).</summary>
        public static bool CountAtLeast<T>(this IEnumerable<T> items, int count, Func<T, bool> predicate)
        {
            if (count <= 0)
                return true;

            int found = 0;
            foreach (var item in items)
            {
                if (predicate(item) && ++found >= count)
                    return true;
            }
            return false;
        }

        /// <summary>The item before the last one; default(T) when the list has fewer than two.</summary>
        public static T PrevLast<T>(this IList<T> items)
        {
            return items.Count >= 2 ? items[items.Count - 2] : default(T);
        }
    }
}
