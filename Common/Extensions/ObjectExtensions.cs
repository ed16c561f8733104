using System;
using System.Collections.Generic;

namespace Common
{
    public static class ObjectExtensions
    {
        /// <summary>The object cast to T (throws InvalidCastException when it is not one).</summary>
        public static T Cast<T>(this object value)
        {
            return (T)value;
        }

        public static IEnumerable<T> ToIEnumerableWithSingleItem<T>(this T item)
        {
            yield return item;
        }

        /// <summary>Whether the value comes before the other or equals it (a street up to the flop, ...).</summary>
        public static bool LessOrEqual<T>(this T value, T other) where T : IComparable
        {
            return value.CompareTo(other) <= 0;
        }
    }
}
