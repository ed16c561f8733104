/*
 * Holds the ids of a popup's display filters and their proxies, resolving proxies through a
 * provider that each PopupProxy creates for itself.
 */
using ZenreVex.Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public partial class PopupProxy
    {
        public List<int> DisplayFiltersIds;
        private readonly FilterCheckProxyProvider displayFiltersProvider = new FilterCheckProxyProvider();

        /// <summary>
        /// Delegates to the provider's GetProxy by id; the provider belongs to this instance and is
        /// not shared between popups.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FilterCheckProxy GetFilter(int id)
        {
            return displayFiltersProvider.GetProxy(id);
        }

        public List<FilterCheckProxy> DisplayFiltersProxies;
    }
}
