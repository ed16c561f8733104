/*
 * Turns one TournamentSession into change-notifying properties for data binding. Init copies the
 * session's dates, totals and rows, and builds the winnings graph with a loader that reads hand
 * data from Psd later. Setting SelectedTournament builds a HandsTabsViewModel from that
 * tournament's hand data. RefreshAsync clears IsRefreshRequired, reruns Init on the stored
 * Session, Psd and Players, then loads the new graph. CanRefresh reports whether a refresh is
 * pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

using Common;

using ZenreVex.Common;

using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class TournamentSessionViewModel : ObservableObject
    {
        private DateTime _dateStarts;
        private DateTime _dateEnds;
        private TimeSpan _length;
        private TournamentsWinData _winningsData;
        private Currencies _currency;
        private ObservableCollection<LastTournamentsReportRow> _tournaments;
        private ListCollectionView _tournamentsView;
        private TournamentsWinData _summary;
        private int _totalRebuysCount;
        private int _tournamentsCount;
        private TournamentsWinGraphViewModel _graph;
        private HandsTabsViewModel _hands;
        private LastTournamentsReportRow _selectedTournament;
        private bool _isRefreshRequired;

        public TournamentSession Session { get; set; }
        public PlayerStatisticsData Psd { get; set; }
        public IPlayersProvider Players { get; set; }

        /// <summary>
        /// Replaces every session-derived property, including Graph, so any graph loaded before is
        /// dropped. Hands and SelectedTournament are left as they were.
        /// </summary>
        private void Init(TournamentSession session, PlayerStatisticsData psd, IPlayersProvider provider)
        {
            Session = session;
            Psd = psd;
            Players = provider;

            Currency = session.Currency;
            DateStarts = session.DateStarts;
            // Keeps DateEnds from coming before DateStarts: a session starting at 10:00 with an
            // end of 09:00 shows 10:00 for both.
            DateEnds = session.DateEnds > session.DateStarts ? session.DateEnds : session.DateStarts;

            WinningsData = session.WinData;
            Length = session.Length;

            // The graph gets the session's summaries now. The delegate runs only when the graph
            // calls it, so it reads psd's report data as it stands at that time, not at Init.
            Graph = new TournamentsWinGraphViewModel(
                session.Tournaments.Select(x => x.Summary).ToList(),
                null,
                session.Currency,
                () =>
                {
                    // Excludes only other code that also locks psd, so the hand list is not read
                    // while such code is changing it.
                    lock (psd)
                    {
                        // A hash set gives a constant-time id check for each hand record, and
                        // repeated tournament ids collapse into one entry.
                        var sessionTournamentsHashSet = session.Tournaments.Select(x => x.TournamentInfo.Id).ToHashSet();
                        return psd.ReportData.TourneysDatas.Where(x => sessionTournamentsHashSet.Contains(x.TournamentId)).ToList();
                    }
                });

            // The new collection holds its own list of the same rows, so adding or removing rows
            // here leaves session.Tournaments unchanged. TournamentsCount is read once and does
            // not follow later changes.
            Tournaments = new ObservableCollection<LastTournamentsReportRow>(session.Tournaments);
            TournamentsView = new ListCollectionView(Tournaments);
            TournamentsCount = Tournaments.Count;

            Summary = session.WinData;

            TotalRebuysCount = session.RebuysCount;
        }

        #region properties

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

        public TimeSpan Length
        {
            get { return _length; }
            set
            {
                _length = value;
                RaisePropertyChanged("Length");
            }
        }

        public TournamentsWinData WinningsData
        {
            get { return _winningsData; }
            set
            {
                _winningsData = value;
                RaisePropertyChanged("WinningsData");
            }
        }

        public Currencies Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                RaisePropertyChanged("Currency");
            }
        }

        public ObservableCollection<LastTournamentsReportRow> Tournaments
        {
            get { return _tournaments; }
            set
            {
                _tournaments = value;
                RaisePropertyChanged("Tournaments");
            }
        }

        public ListCollectionView TournamentsView
        {
            get { return _tournamentsView; }
            set
            {
                _tournamentsView = value;
                RaisePropertyChanged("TournamentsView");
            }
        }

        public TournamentsWinData Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                RaisePropertyChanged("Summary");
            }
        }

        public int TotalRebuysCount
        {
            get { return _totalRebuysCount; }
            set
            {
                _totalRebuysCount = value;
                RaisePropertyChanged("TotalRebuysCount");
            }
        }

        public int TournamentsCount
        {
            get { return _tournamentsCount; }
            set
            {
                _tournamentsCount = value;
                RaisePropertyChanged("TournamentsCount");
            }
        }

        public TournamentsWinGraphViewModel Graph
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

        public LastTournamentsReportRow SelectedTournament
        {
            get { return _selectedTournament; }
            set
            {
                _selectedTournament = value;
                RaisePropertyChanged("SelectedTournament");
                // Clearing the selection keeps the previous Hands view instead of emptying it.
                if (value == null)
                    return;

                // When ReportData is null the list is null, and it is passed to HandsTabsViewModel
                // as it is.
                var handsForTournament = Psd.ReportData?.TourneysDatas
                    .Where(x => x.TournamentId == value.TournamentInfo.Id)
                    .ToList();

                Hands = new HandsTabsViewModel(handsForTournament, new FirstHitePlayerProvider(Players), Psd, new BigPotPolicyTournaments());
            }
        }

        #endregion properties

        public bool IsRefreshRequired
        {
            get { return _isRefreshRequired; }
            set
            {
                _isRefreshRequired = value;
                RaisePropertyChanged("IsRefreshRequired");
            }
        }

        public ICommand RefreshCommand { get; set; }

        /// <summary>
        /// Clears the flag before reloading, so CanRefresh returns false while the refresh runs.
        /// </summary>
        private async void RefreshAsync()
        {
            IsRefreshRequired = false;
            Init(Session, Psd, Players);
            if (Graph != null)
                await Graph.LoadAsync();
        }

        private bool CanRefresh()
        {
            return IsRefreshRequired;
        }
    }
}
