/*
 * Value equality for a triple of flags: two instances are equal when Hit, Case and Opp all match,
 * and the hash mixes the same three flags, so equal instances hash alike in dictionaries and sets.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataModel
{
    public partial class HitCaseOpp : IEquatable<HitCaseOpp>
    {
        public bool Hit;
        public bool Case;
        public bool Opp;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(HitCaseOpp other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.Hit == other.Hit && this.Case == other.Case && this.Opp == other.Opp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact runtime type must match, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return this.Equals((HitCaseOpp) obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // With unchecked, the multiplications wrap around instead of throwing in checked
            // builds.
            unchecked
            {
                // bool hashes to 1 or 0, so Hit=true, Case=false, Opp=true gives 1, then 397, then
                // 157609^1 = 157608.
                var hashCode = this.Hit.GetHashCode();
                hashCode = (hashCode*397) ^ this.Case.GetHashCode();
                hashCode = (hashCode*397) ^ this.Opp.GetHashCode();
                return hashCode;
            }
        }
    }
}
