using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>Subsets of a list, each keeping the list's order (the filters' action sequences are built from them).</summary>
    public static class SubsetExtensions
    {
        /// <summary>Every non-empty subset of the list, shortest first, each in the list's order.</summary>
        public static IEnumerable<List<T>> GetAllSubsOrdered<T>(this List<T> list)
        {
            return list.GetSubsOfAtLeast(1);
        }

        /// <summary>Every subset of two or more items, shortest first, each in the list's order.</summary>
        public static IEnumerable<List<T>> GetSubs2<T>(this List<T> list)
        {
            return list.GetSubsOfAtLeast(2);
        }

        private static IEnumerable<List<T>> GetSubsOfAtLeast<T>(this List<T> list, int minCount)
        {
            var n = list.Count;
            if (n > 30)
                throw new System.ArgumentException("Too many items to list their subsets", nameof(list));
            var masks = Enumerable.Range(1, (1 << n) - 1)
                .Where(mask => CountBits(mask) >= minCount)
                .OrderBy(CountBits)
                .ThenBy(mask => mask);
            foreach (var mask in masks)
            {
                var sub = new List<T>();
                for (var i = 0; i < n; i++)
                    if ((mask & (1 << i)) != 0)
                        sub.Add(list[i]);
                yield return sub;
            }
        }

        private static int CountBits(int mask)
        {
            var count = 0;
            for (; mask != 0; mask &= mask - 1)
                count++;
            return count;
        }
    }
}
