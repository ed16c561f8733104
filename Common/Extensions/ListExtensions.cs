using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class ListExtensions
    {
        /// <summary>The items, each through the selector, as a list.</summary>
        public static List<TResult> ToList<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return items.Select(selector).ToList();
        }

        /// <summary>The items that match, as a list (a bool lambda filters rather than selects).</summary>
        public static List<T> ToList<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items.Where(predicate).ToList();
        }

        /// <summary>The index of the first item that matches; -1 when none does.</summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in items)
            {
                if (predicate(item)) return index;
                index++;
            }
            return -1;
        }
    }
}
