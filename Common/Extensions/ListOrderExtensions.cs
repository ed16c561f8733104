using System.Collections.Generic;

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
    }
}
