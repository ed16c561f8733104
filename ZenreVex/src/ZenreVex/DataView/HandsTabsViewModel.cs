using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.HandsTabs;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands of a report row, a session or a tournament in tabs: all of them, and, when a big pot policy is given,
    /// the big wins and the big losses.
    /// </summary>
    public class HandsTabsViewModel : ObservableObject
    {
        public HandsTabsViewModel(List<ReportHandData> reportHandDatas, IFocusedPlayerProvider focusedPlayerProvider,
            PlayerStatisticsData psd, IBigPotPolicy bigPotPolicy)
        {
            // A null list becomes an empty one, so every tab is built with zero hands.
            reportHandDatas = reportHandDatas ?? new List<ReportHandData>();
            Psd = psd;

            Tabs = new ObservableCollection<HandsTabViewModel>
            {
                new HandsTabViewModel(Properties.Poker.AllHands, reportHandDatas, focusedPlayerProvider)
            };

            // Without a policy there is only the all-hands tab; the wins and losses tabs are
            // filtered copies of the same list.
            if (bigPotPolicy != null)
            {
                Tabs.Add(new HandsTabViewModel("Big wins", reportHandDatas.Where(bigPotPolicy.IsBigWin).ToList(), focusedPlayerProvider));
                Tabs.Add(new HandsTabViewModel("Big losses", reportHandDatas.Where(bigPotPolicy.IsBigLoss).ToList(), focusedPlayerProvider));
            }
        }

        /// <summary>The statistics of the player whose hands these are.</summary>
        public PlayerStatisticsData Psd { get; }

        public ObservableCollection<HandsTabViewModel> Tabs { get; }

        /// <summary>Stops the loading of the tabs' hands, as their list is closed.</summary>
        public void StopLoading()
        {
            // Only sets a flag on each tab's collection; loading that has already finished is not
            // undone.
            foreach (var tab in Tabs)
                tab.Hands.CancelLoadingRequested = true;
        }
    }

    public class HandsTabViewModel : ObservableObject
    {
        private bool _isSelected;

        public HandsTabViewModel(string header, List<ReportHandData> reportHandDatas, IFocusedPlayerProvider focusedPlayerProvider)
        {
            Header = header;
            // Fixed at construction; it is the tab's full count, whether or not its hands have
            // loaded.
            HandsCount = reportHandDatas.Count;
            Hands = new HandsInTabLazyCollection(reportHandDatas, focusedPlayerProvider);
        }

        public string Header { get; }

        public int HandsCount { get; }

        public HandsInTabLazyCollection Hands { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
