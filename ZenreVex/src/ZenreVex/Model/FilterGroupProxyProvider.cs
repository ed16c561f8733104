/*
 * Adds a filter-driven refresh to the filter group proxy cache: when given a filter, every cached
 * group whose FilterId matches is rebuilt through the converter. Groups whose id no longer
 * resolves are skipped by the null-conditional check.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Import;
using Common;

namespace ZenreVex.Model
{
    public partial class FilterGroupProxyProvider : MultiEntityProxyProvider<FilterGroup, FilterGroupProxy>
    {
        private void UpdateProxy(Filter filter)
        {
            lock (LockObject)
            {
                // Only the Value inside each ObjectReference is replaced, not the dictionary
                // entry, so enumerating Proxies while assigning is allowed.
                foreach (KeyValuePair<int, ObjectReference<FilterGroupProxy>> pair in Proxies.Where(x => x.Key.GetEntity<FilterGroup>()?.FilterId == filter.Id))
                {
                    pair.Value.Value = Converter.Convert(pair.Key.GetEntity<FilterGroup>());
                }
            }
        }
    }
}
