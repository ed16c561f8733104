using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// Порядок фильтров с учетом их "вхождения" друг в друга,
    /// 1) используется информация о подфильтрах из SubfiltersCache
    /// 2) если утверждать, что какой-то фильтр является подфильтром текущего, то фильтр будет меньше текущего.
    ///    Такие правила позволяют быстро понять для данного фильтра, какие фильтры заведомо должны быть после него для их успешной проверки.
    /// </summary>
    public partial class SubfilterComparer : IComparer<Filter>
    {
        private readonly SubfiltersCache _subfiltersCache;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Filter x, Filter y)
        {
            if (x == null) throw new ArgumentNullException("x");
            if (y == null) throw new ArgumentNullException("y");

            // Filters under fewer other filters sort first.
            int comparison = _subfiltersCache.ParentFiltersCount(x);
            int result = comparison.CompareTo(_subfiltersCache.ParentFiltersCount(y));
            if (result != 0) return result;
            
            // On a tie the operands are swapped, so filters with more sub-filters sort first.
            // Example: x has 3 children and y has 1, so 1.CompareTo(3) = -1 and x comes first.
            comparison = _subfiltersCache.ChildFiltersCount(y);
            return comparison.CompareTo(_subfiltersCache.ChildFiltersCount(x));
        }
    }
}
