using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class ListExtensions
    {
        /// <summary>The list's items as a set.</summary>
        public static HashSet<T> ToHashSet<T>(this List<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>Removes the last items (one by default; none when the list is shorter than that).</summary>
        public static void RemoveLast<T>(this IList<T> items, int count = 1)
        {
            for (count = Math.Min(count, items.Count); count > 0; count--)
                items.RemoveAt(items.Count - 1);
        }

        /// <summary>The first item that matches; when none does, a new T made with the argument given to its
        /// constructor, added to the list.</summary>
        public static T GetOrCreate<T, TArg>(this List<T> items, Func<T, bool> match, TArg constructorArgument)
        {
            foreach (var item in items)
            {
                if (match(item)) return item;
            }
            var created = (T)Activator.CreateInstance(typeof(T), constructorArgument);
            items.Add(created);
            return created;
        }

        /// <summary>Puts the item at the start of the list when insert is set, else at its end.</summary>
        public static void AddOrInsert<T>(this List<T> items, T item, bool insert)
        {
            if (insert)
                items.Insert(0, item);
            else
                items.Add(item);
        }

        /// <summary>The flags as a bit array of the same length.</summary>
        public static System.Collections.BitArray ToBitArray(this bool[] values)
        {
            return new System.Collections.BitArray(values);
        }

        /// <summary>Adds the item unless the collection holds it; whether it was added.</summary>
        public static bool AddIfNotContains<T>(this ICollection<T> items, T item)
        {
            if (items.Contains(item)) return false;
            items.Add(item);
            return true;
        }

        /// <summary>Puts the new item in the place of each item that matches.</summary>
        public static void Replace<T>(this IList<T> items, Func<T, bool> match, T newItem)
        {
            for (var i = 0; i < items.Count; i++)
            {
                if (match(items[i]))
                    items[i] = newItem;
            }
        }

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

        /// <summary>The smallest value of the selector over the items; default(TResult) for no items.</summary>
        public static TResult MinOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return items.Select(selector).DefaultIfEmpty().Min();
        }

        /// <summary>
        /// All the items in a circle, starting after the first one that matches and ending with it
        /// (the players in turn after one of them); none when no item matches.
        /// </summary>
        public static IEnumerable<T> EnumerateAllFromItem<T>(this IList<T> items, Func<T, bool> predicate)
        {
            var index = IndexOf(items, predicate);
            if (index < 0)
                yield break;
            for (var i = 1; i <= items.Count; i++)
                yield return items[(index + i) % items.Count];
        }

        /// <summary>The item before the given one in the list; default(T) when it is the first or not in the list.</summary>
        public static T PreviousTo<T>(this IList<T> items, T item)
        {
            var index = items.IndexOf(item);
            return index > 0 ? items[index - 1] : default(T);
        }
    }
}
