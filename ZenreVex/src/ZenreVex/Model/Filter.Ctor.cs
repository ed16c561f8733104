using System.Collections.Generic;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    public partial class Filter
    {
        /// <summary>
        /// A filter with no street, no groups, no hand options, the full preflop range and no bet sizing options of its
        /// own (the settings' options are taken then).
        /// </summary>
        public Filter()
        {
            // Every collection starts non-null, because Filter's query methods read Streets,
            // HandOptions and BoardGroupsIds without null checks.
            Streets = new List<StreetFilterOptions>();
            GroupsIds = new List<int>();
            HandStregth = new HandStrengthFilter();
            HandOptions = new Dictionary<HandOptionParameters, double>();
            BoardGroupsIds = new List<int>();
            // An empty, non-null options list makes GetBetSizingOptions fall back to the
            // configured options.
            BetSizing = new ConfigBetSizing { BetSizingOptions = new List<BetSizingOption>() };
        }
    }
}
