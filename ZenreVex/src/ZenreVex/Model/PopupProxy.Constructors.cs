using System.Linq;
using Common;

namespace ZenreVex.Model
{
    public partial class PopupProxy
    {
        /// <summary>What the HUD checks of a popup while importing: the ids of its display filters, each once, and their
        /// check proxies (a filter that no longer exists has none).</summary>
        public PopupProxy(Popup popup)
        {
            DisplayFiltersIds = popup.GetDisplayFiltersIds().Distinct().ToList();
            // Ids whose filter no longer exists get no proxy, so this list can be shorter than
            // DisplayFiltersIds and the indexes do not line up.
            DisplayFiltersProxies = DisplayFiltersIds.Select(GetFilter).NotNull().ToList();
        }
    }
}
