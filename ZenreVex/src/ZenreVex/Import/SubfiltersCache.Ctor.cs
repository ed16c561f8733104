using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class SubfiltersCache
    {
        /// <summary>
        /// Which of the filters is a sub-filter of which (and whether only the other's case leads to it), worked out
        /// once for every pair, with how many filters each one is under and over.
        /// </summary>
        public SubfiltersCache(List<Filter> filters)
        {
            int count = filters.Count;
            _fitlersIndex = new Dictionary<Filter, int>();
            _subfilterPairs = new bool[count][];
            _subfilterForCaseOnlyPairs = new bool[count][];
            _parentFiltersCount = new int[count];
            _childFiltersCount = new int[count];

            for (int i = 0; i < count; i++)
            {
                // When filters are equal, only the first index is kept, and every lookup of an
                // equal filter reads that row.
                if (!_fitlersIndex.ContainsKey(filters[i]))
                    _fitlersIndex.Add(filters[i], i);
                _subfilterPairs[i] = new bool[count];
                _subfilterForCaseOnlyPairs[i] = new bool[count];
            }

            for (int i = 0; i < count; i++)
                for (int j = 0; j < count; j++)
                {
                    // A filter is never counted as its own sub-filter.
                    if (i == j)
                        continue;
                    // Every ordered pair is tested: count * (count - 1) IsSubfilter calls. For
                    // example, 100 filters take 9,900 calls.
                    if (filters[i].IsSubfilter(filters[j], out bool requiresHitCase))
                    {
                        _subfilterPairs[i][j] = true;
                        _subfilterForCaseOnlyPairs[i][j] = requiresHitCase;
                        // i lies under j, so i gains a parent and j gains a child.
                        _parentFiltersCount[i]++;
                        _childFiltersCount[j]++;
                    }
                }
        }
    }
}
