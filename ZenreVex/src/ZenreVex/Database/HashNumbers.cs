/*
 * Keeps a set of numbers along with the lowest and highest value added. Contains rejects anything
 * outside that span before searching the set.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
    public partial class HashNumbers
    {
        public long MinValue;
        public long MaxValue;
        public HashSetBlock<long> Values;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(long nmbToCheck)
        {
            return MinValue <= nmbToCheck && nmbToCheck <= MaxValue && Values.Contains(nmbToCheck);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(long valueToAdd)
        {
            Values.Add(valueToAdd);

            UpdateMinMax(valueToAdd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateMinMax(long value)
        {
            // Also inserts the value, so calling this method on its own both records the number
            // and widens the bounds.
            Values.Add(value);

            if (value > MaxValue)
            {
                MaxValue = value;
            }

            if (value < MinValue)
            {
                MinValue = value;
            }
        }
    }
}
