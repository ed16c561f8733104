/*
 * Shows one cash session of the sessions report as bindable dates, a win graph and hand tabs, all
 * built by Init from the hands list HandDatasCloned returns. The constructor runs Init once. Once
 * IsRefreshRequired is set true, RefreshCommand can execute: it rebuilds everything through Init,
 * loads the new graph and then publishes CashSessionRefreshed. Dispose stops the hand tabs'
 * loading.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView
{
    /// <summary>A cash session of the sessions report: its dates, its win graph and its hands.</summary>
    public class CashSessionViewModel : ObservableObject, ISessionViewModel, IDisposable
    {
        private DateTime _dateStarts;
        private DateTime _dateEnds;
        private WinGraphReportViewModel _graph;
        private HandsTabsViewModel _hands;
        private bool _isRefreshRequired;

        public CashSession CashSession { get; }
        public IPlayersProvider Players { get; }

        public CashSessionViewModel(CashSession cashSession, IPlayersProvider players)
        {
            CashSession = cashSession ?? throw new ArgumentNullException(nameof(cashSession));
            Players = players;
            RefreshCommand = new RelayCommand(RefreshAsync, CanRefresh);
            Init();
        }

        private void Init()
        {
            DateStarts = CashSession.DateStarts;
            // The shown end is never earlier than the start. For example, if the session ends at
            // 10:00 but starts at 10:05, both dates show 10:05.
            DateEnds = CashSession.DateEnds > CashSession.DateStarts ? CashSession.DateEnds : CashSession.DateStarts;

            // Graph and Hands are given this same list, so both views work from one set of hands.
            var handDatas = CashSession.HandDatasCloned();
            Graph = new WinGraphReportViewModel(handDatas, false);
            // The third argument is passed as null.
            Hands = new HandsTabsViewModel(handDatas, new FirstHitePlayerProvider(Players), null, new BitPotPolicyByPotSize());
        }

        public DateTime DateStarts
        {
            get { return _dateStarts; }
            set
            {
                _dateStarts = value;
                RaisePropertyChanged("DateStarts");
            }
        }

        public DateTime DateEnds
        {
            get { return _dateEnds; }
            set
            {
                _dateEnds = value;
                RaisePropertyChanged("DateEnds");
            }
        }

        public WinGraphReportViewModel Graph
        {
            get { return _graph; }
            set
            {
                _graph = value;
                RaisePropertyChanged("Graph");
            }
        }

        public HandsTabsViewModel Hands
        {
            get { return _hands; }
            set
            {
                _hands = value;
                RaisePropertyChanged("Hands");
            }
        }

        /// <summary>Hands came into the session since it was shown.</summary>
        public bool IsRefreshRequired
        {
            get { return _isRefreshRequired; }
            set
            {
                _isRefreshRequired = value;
                RaisePropertyChanged("IsRefreshRequired");
            }
        }

        public ICommand RefreshCommand { get; }

        private async void RefreshAsync()
        {
            // The flag is cleared before rebuilding so that CanRefresh already returns false. The
            // graph load is awaited before subscribers are told of the refresh.
            IsRefreshRequired = false;
            Init();
            if (Graph != null)
                await Graph.LoadAsync();
            Workflow.EventAggregator.GetEvent<CashSessionRefreshed>().Publish(this);
        }

        private bool CanRefresh()
        {
            // Refresh is offered only while the flag marks new hands as pending.
            return IsRefreshRequired;
        }

        /// <summary>Stops the loading of the session's hands.</summary>
        public void Dispose()
        {
            Hands?.StopLoading();
        }
    }
}
