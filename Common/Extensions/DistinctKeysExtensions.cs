using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class DistinctKeysExtensions
    {
        /// <summary>The keys of the items, each once, in the order they first come (the columns of selected cells).</summary>
        public static IEnumerable<TKey> Distinct<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            return items.Select(keySelector).Distinct();
        }
    }
}
