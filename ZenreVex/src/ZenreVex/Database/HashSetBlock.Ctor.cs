using System.Collections.Generic;

namespace ZenreVex.Database
{
    public partial class HashSetBlock<T>
    {
        /// <summary>
        /// A set kept in blocks of at most MaxSize items (a new block is begun when the current one is full), so that
        /// no one set grows over the large objects' limit.
        /// </summary>
        public HashSetBlock()
        {
            MaxSize = 1000000;
            // This is the first block; Add starts another only when this one is over MaxSize.
            current = new HashSet<T>();
            HashSets = new List<HashSet<T>> { current };
        }
    }
}
