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
    }
}
