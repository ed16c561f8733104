using System.Collections.Generic;

namespace Common
{
    public static class EnumerableIndexExtensions
    {
        /// <summary>The place of the item among the items (compared by Equals), -1 when it is not there.</summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            var comparer = EqualityComparer<T>.Default;
            return items.IndexOf(x => comparer.Equals(x, item));
        }
    }
}
