using System;

namespace ZenreVex.DataModel
{
    public partial class RegDefineStats
    {
        /// <summary>Vpip and pfr are worked out from the hands once, when first read.</summary>
        public RegDefineStats()
        {
            // Each value is fixed at its first read. Later changes to the counts do not change it.
            lazyVpip = new Lazy<double>(calculateVpip);
            lazyPfr = new Lazy<double>(calculatePfr);
        }
    }
}
