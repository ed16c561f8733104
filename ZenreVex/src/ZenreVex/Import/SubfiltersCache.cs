/*
 * Answers pairwise subfilter questions about filters in constant time by mapping each filter to an
 * index and reading precomputed square tables and per-filter counts. A filter missing from the
 * index makes every lookup throw KeyNotFoundException from the dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class SubfiltersCache
    {
        private readonly Dictionary<Filter, int> _fitlersIndex;
        /// <summary>
        /// Indexed as [index of filter1][index of filter2]; _subfilterForCaseOnlyPairs uses the
        /// same layout.
        /// </summary>
        private readonly bool[][] _subfilterPairs;
        private readonly bool[][] _subfilterForCaseOnlyPairs;
        private readonly int[] _parentFiltersCount;
        private readonly int[] _childFiltersCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCacheIndexFor(Filter a) => _fitlersIndex[a];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSubFilter(Filter filter1, Filter filter2) => _subfilterPairs[GetCacheIndexFor(filter1)][GetCacheIndexFor(filter2)];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RequiresHitCase(Filter filter1, Filter filter2) => _subfilterForCaseOnlyPairs[GetCacheIndexFor(filter1)][GetCacheIndexFor(filter2)];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSubFilter(Filter filter1, Filter filter2, out bool requiresHitCase)
        {
            int i1 = GetCacheIndexFor(filter1);
            int i2 = GetCacheIndexFor(filter2);

            bool isSubfilter = _subfilterPairs[i1][i2];

            // The case-only flag is reported only for a real subfilter pair, so a true in the
            // case-only table is ignored whenever _subfilterPairs holds false for the same
            // indices.
            requiresHitCase = isSubfilter && _subfilterForCaseOnlyPairs[i1][i2];

            return isSubfilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ParentFiltersCount(Filter filter) => _parentFiltersCount[GetCacheIndexFor(filter)];
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ChildFiltersCount(Filter filter) => _childFiltersCount[GetCacheIndexFor(filter)];
    }
}
