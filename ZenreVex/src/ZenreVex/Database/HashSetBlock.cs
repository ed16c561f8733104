/*
 * Spreads items over a list of hash sets, adding only to the newest one and starting a new set
 * once it grows past MaxSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
    public partial class HashSetBlock<T>
    {
        public List<HashSet<T>> HashSets;
        private HashSet<T> current;
        public int MaxSize;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(T obj)
        {
            try
            {
                // The test is count > MaxSize, so with MaxSize 2 a block takes three items and the
                // fourth starts a new block. Any exception is discarded, and the item is left out.
                if (current.Count > MaxSize)
                {
                    current = new HashSet<T>();
                    HashSets.Add(current);
                }

                current.Add(obj);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(T obj)
        {
            // Checks every block in turn, so lookup cost grows with the number of blocks.
            return HashSets.Any(x => x.Contains(obj));
        }
    }
}
