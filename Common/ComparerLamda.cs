using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Compares and equates items by a key that a lambda takes from them (to sort them or take them distinct);
    /// the hash comes from its own lambda when given, else from the key.
    /// </summary>
    public class ComparerLamda<T> : IComparer<T>, IEqualityComparer<T>
    {
        private readonly Func<T, object> key;
        private readonly Func<T, int> hashCode;
        private readonly bool ascending;

        public ComparerLamda(Func<T, object> key, Func<T, int> hashCode = null, bool ascending = true)
        {
            this.key = key ?? throw new ArgumentNullException(nameof(key));
            this.hashCode = hashCode;
            this.ascending = ascending;
        }

        public int Compare(T x, T y)
        {
            var result = Comparer.Default.Compare(key(x), key(y));
            return ascending ? result : -result;
        }

        public bool Equals(T x, T y)
        {
            return Equals(key(x), key(y));
        }

        public int GetHashCode(T obj)
        {
            return hashCode != null ? hashCode(obj) : key(obj)?.GetHashCode() ?? 0;
        }
    }
}
