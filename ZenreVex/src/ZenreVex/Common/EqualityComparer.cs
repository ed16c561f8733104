/*
 * Adapts any IEquatable type to IEqualityComparer by delegating to its own Equals and GetHashCode,
 * hashing null as zero.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public class EqualityComparer<T> : IEqualityComparer<T> where T : IEquatable<T>
    {
        public bool Equals(T x, T y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(T obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }

}
