using System.Collections.Generic;

namespace ZenreVex.Common
{
    /// <summary>An editor item holding several filters (a stat page, a stats table): the ids of all of them.</summary>
    public interface IMultipleFiltersContainer
    {
        /// <summary>
        /// Ids of every filter the item holds, not the filters themselves.
        /// </summary>
        IEnumerable<int> GetFilterIds();
    }
}
