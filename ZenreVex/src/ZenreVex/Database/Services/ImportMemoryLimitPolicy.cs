/*
 * Decides from available system memory and used process memory, both in megabytes, whether an
 * import has hit its memory limit.
 */
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Database.Services
{
    public partial class ImportMemoryLimitPolicy : IMemoryLimitReachedPolicy
    {
        /// <summary>
        /// Hard cap in megabytes: usage above it trips the limit however much memory is free.
        /// </summary>
        private readonly float _handledMemoryUsage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsOutOfMemoryLimit(float availableMemoryMb, float usedMemoryMb)
        {
            if (usedMemoryMb > _handledMemoryUsage) return true;

            // Each tier allows more usage when more memory is free. With 800 available and 3200
            // used, 800 < 1000 and 3200 > 3000 give true. With 2500 available and 5500 used, no
            // tier matches.
            if (availableMemoryMb < 500 && usedMemoryMb > 1500) return true;

            if (availableMemoryMb < 1000 && usedMemoryMb > 3000) return true;

            if (availableMemoryMb < 2000 && usedMemoryMb > 5000) return true;

            if (availableMemoryMb < 3000 && usedMemoryMb > 6000) return true;

            if (availableMemoryMb < 4000 && usedMemoryMb > 7000) return true;

            // Below 200 MB free, the limit trips at any usage.
            if (availableMemoryMb < 200) return true;

            return false;
        }
    }
}
