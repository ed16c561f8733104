using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class HandsCounterDataProvider
    {
        /// <summary>
        /// The hands counters of the popups' and HUDs' stats tables: each auto-imported hand with the hero is checked
        /// against the counters' filters and counted for the players it matches; the counters' filters are read anew
        /// once a popup or HUD profile is saved.
        /// </summary>
        public HandsCounterDataProvider()
        {
            _locker = new object();
            _countersData = new Dictionary<Key, CounterData>();
            _filterCheckProxyProvider = Workflow.Get<FilterCheckProxyProvider>();
            // The locker, the dictionary and the filter ids are set before the subscriptions
            // below, so OnHandParsed never runs against a null filter list or dictionary.
            InitFilterIds();
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandParsed);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(_filterCheckProxyProvider_HudProfileProxyChanged);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(_filterCheckProxyProvider_PopupProfileProxyChanged);
        }
    }
}
