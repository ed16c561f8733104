/*
 * Builds and maintains the players list shown in the UI. It loads every player from the players
 * repository, pairs each one with its base stats and filters them with the cash or tournament
 * filter saved in ConfigPlayersList. It can sort the result by hands count and publishes it as a
 * new ListCollectionView. Repository and import events, filter changes, and the refresh and mode
 * commands all lead to FilterPlayers, which runs one pass at a time behind a semaphore, builds the
 * list on a worker task and assigns it after the await. A separate search path fills FoundPlayers
 * from nickname matches. Clearing statistics cancels the running pass, drops both lists and resets
 * both filters, while a flag stops those resets from starting new passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using Common;

using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.DataView;
using ZenreVex.Poker;

using ZenreVex.Common.SearchDialog;

using Gurock.SmartInspect;
using ZenreVex.DataModel;
using ZenreVex.Import;

namespace ZenreVex.Database
{
    /// <summary>
    /// Serves as the observer handed to SearchBoxViewModel, implementing ISearchBoxObserver through
    /// OnSearchStarted, OnSearchCompleted and OnSearchedTextChanged.
    /// </summary>
    public class PlayersListViewModel : ObservableObject, ISearchBoxObserver
    {
        /// <summary>
        /// Token source of the latest FilterPlayers pass, replaced at the start of each pass.
        /// ClearPlayers cancels it, which stops the worker from adding more players and keeps the
        /// pass result from being assigned.
        /// </summary>
        private CancellationTokenSource _processingCts;
        private PlayersRepository _playersRepository;
        private PlayersBaseStatsRepository _baseStatsRepository;
        private PlayerNotesProvider _notesProvider;

        public static int MaxPlayersToShow = 200;

        /// <summary>
        /// The players of the database with their winnings and base stats, in cash or tournaments mode, filtered by the
        /// filters kept in ConfigPlayersList and searched by nickname. The list is filled once the players and their base
        /// stats are loaded (at once when they already are), again as hands are auto imported and after a manual import,
        /// and emptied when the statistics are cleared.
        /// </summary>
        public PlayersListViewModel()
        {
            _playersRepository = Workflow.Get<PlayersRepository>();
            _baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
            _notesProvider = Workflow.Get<PlayerNotesProvider>();
            // Written to the field rather than the property so the setter does not save the config
            // again at startup.
            _isExpanded = ConfigPlayersList.I.IsExpanded;

            SearchBox = new SearchBoxViewModel(this);
            CashFilter = new PlayersCashFilterViewModel(ConfigPlayersList.I.PlayersCashFilter);
            // Each filter change is saved to config and re-filters the list only when its own mode
            // is the one shown.
            CashFilter.FilterChanged += OnCashFilterChanged;
            TournamentsFiter = new PlayersTournamentsFilterViewModel(ConfigPlayersList.I.PlayersTournamentsFilter);
            TournamentsFiter.FilterChanged += OnTournamentsFilterChanged;

            RefreshCommand = new RelayCommand(RefreshExecute);
            OpenPlayersPopupCommand = new RelayCommand<PlayerInListViewModel>(OpenMainPopupCommandHandler);

            var events = Workflow.EventAggregator;
            // FilterPlayers does nothing until both the players and the base stats repositories
            // are loaded, so whichever of these two events comes second produces the first list.
            events.GetEvent<PlayersrRepositoryReloaded>().Subscribe(OnHandInfoLoaded);
            events.GetEvent<PlayerBaseStatsLoaded>().Subscribe(OnHandInfoProcessed);
            events.GetEvent<StatisticsCleared>().Subscribe(OnStatisticsCleared);
            // the auto import publishes these on its own thread
            events.GetEvent<InitialAutoImportIterationCompleted>().Subscribe(count => DispatcherHelper.Invoke(() => OnNewHandsSaved(count)));
            events.GetEvent<HandAutoImported>().Subscribe(hand => DispatcherHelper.Invoke(() => OnTourneyHandsProcessed(hand)));
            events.GetEvent<TournamentSummaryAutoImported>().Subscribe(summary => DispatcherHelper.Invoke(() => OnNewTourney(summary)));
            // Player updates only raise IsRefreshRequired, through the PlayerHandsData overload,
            // instead of rebuilding the list.
            _playersRepository.PlayerUpdated += OnTourneyHandsProcessed;

            // If the repository finished loading before this view model existed, its reload event
            // has already passed, so the load handler runs here instead.
            if (_playersRepository.IsLoaded)
                OnHandInfoLoaded(null);
        }

        #region Service

        /// <summary>
        /// Raised only while ClearPlayers runs. FilterPlayers and both filter handlers check it, so
        /// the filter resets done during clearing start no pass, and a pass that finishes meanwhile
        /// does not assign its list.
        /// </summary>
        public bool _isProcessingStatiscsCleared;

        #endregion

        #region Players

        private ObservableCollection<PlayerInListViewModel> _filteredPlayers;
        public ObservableCollection<PlayerInListViewModel> FilteredPlayers
        {
            get { return _filteredPlayers; }
            // Raises no change notification; bindings see new data through FilteredPlayersView,
            // which FilterPlayers replaces after it sets this list.
            set { _filteredPlayers = value; }
        }

        private ListCollectionView _filteredPlayersView;
        public ListCollectionView FilteredPlayersView
        {
            get { return _filteredPlayersView; }
            set 
            { 
                _filteredPlayersView = value; 
                RaisePropertyChanged("FilteredPlayersView");
            }
        }

        private ObservableCollection<PlayerInListViewModel> _foundPlayers;
        public ObservableCollection<PlayerInListViewModel> FoundPlayers
        {
            get { return _foundPlayers; }
            set { _foundPlayers = value; }
        }

        private ListCollectionView _foundPlayersView;
        public ListCollectionView FoundPlayersView
        {
            get { return _foundPlayersView; }
            set
            {
                _foundPlayersView = value;
                RaisePropertyChanged("FoundPlayersView");
            }
        }

        private SearchBoxViewModel _searchBox;
        public SearchBoxViewModel SearchBox
        {
            get { return _searchBox; }
            set
            {
                _searchBox = value;
                RaisePropertyChanged("SearchBox");
            }
        }

        private int _playersCount;
        public int PlayersCount
        {
            get
            {
                return _playersCount;
            }
            set
            {
                _playersCount = value;
                // HasPlayers follows the count, so a count of 0 gives false and any positive count
                // gives true.
                HasPlayers = PlayersCount > 0;
                RaisePropertyChanged("PlayersCount");
            }
        }

        private bool _hasPlayers;
        public bool HasPlayers
        {
            get 
            { 
                return _hasPlayers; 
            }
            set
            {
                _hasPlayers = value;
                RaisePropertyChanged("HasPlayers");
            }
        }

        private bool _isSearching;
        public bool IsSearching
        {
            get
            {
                return _isSearching;
            }
            set
            {
                _isSearching = value;
                RaisePropertyChanged("IsSearching");
            }
        }

        private bool _isUpdatingPlayers;
        public bool IsUpdatingPlayers
        {
            get
            {
                return _isUpdatingPlayers;
            }
            set
            {
                _isUpdatingPlayers = value;
                RaisePropertyChanged("IsUpdatingPlayers");
            }
        }

        private bool _isRefreshRequired;
        public bool IsRefreshRequired
        {
            get
            {
                return _isRefreshRequired;
            }
            set
            {
                _isRefreshRequired = value;
                RaisePropertyChanged("IsRefreshRequired");
            }
        }

        #endregion Players

        #region Cash&Trny Filter

        private PlayersCashFilterViewModel _cashFilter;
        public PlayersCashFilterViewModel CashFilter
        {
            get
            {
                return _cashFilter;
            }
            set
            {
                _cashFilter = value;
                RaisePropertyChanged("CashFilter");
            }
        }

        private PlayersTournamentsFilterViewModel _tnramentsFiter;
        public PlayersTournamentsFilterViewModel TournamentsFiter
        {
            get
            {
                return _tnramentsFiter;
            }
            set
            {
                _tnramentsFiter = value;
                RaisePropertyChanged("TournamentsFiter");
            }
        }

        private bool _isInCashMode;
        public bool IsInCashMode
        {
            get
            {
                return _isInCashMode;
            }
            set
            {
                _isInCashMode = value;
                RaisePropertyChanged("IsInCashMode");

                // Each mode switch also points the sorting column at the hands column of the
                // chosen mode.
                SortingColumnId = value ? "HandsCash" : "HandsTournaments";
            }
        }

        private string _sortingColumnId;
        public string SortingColumnId
        {
            get
            {
                return _sortingColumnId;
            }
            set
            {
                _sortingColumnId = value;
                // The notification goes through DispatcherHelper.InvokeIfNotSTA at Normal priority
                // rather than being raised directly.
                DispatcherHelper.InvokeIfNotSTA(() => RaisePropertyChanged("SortingColumnId"), DispatcherPriority.Normal);
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // The config is saved only on a real change, but the notification is raised every
                // time.
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    ConfigPlayersList.I.IsExpanded = value;
                    ConfigPlayersList.I.Save();
                }

                RaisePropertyChanged("IsExpanded");
            }
        }

        private bool _toSortInUIThread;
        public bool ToSortInUIThread
        {
            get
            {
                return _toSortInUIThread;
            }
            set
            {
                // Sorted passes set this false before replacing FilteredPlayersView and true
                // after, so bindings see a change on every such pass.
                _toSortInUIThread = value;
                RaisePropertyChanged("ToSortInUIThread");
            }
        }

        #endregion Cash&Trny Filter

        #region Commands

        private ICommand _openPlayersPopupCommand;
        public ICommand OpenPlayersPopupCommand
        {
            get { return _openPlayersPopupCommand; }
            set { _openPlayersPopupCommand = value; }
        }

        private ICommand _refreshCommand;
        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
            set { _refreshCommand = value; }
        }

        public async void RefreshExecute()
        {
            // Refresh drops the search, rebuilds the list with the current mode's filter without
            // sorting (toSort defaults to false) and then clears the refresh flag.
            IsSearching = false;
            SearchBox.SearchedText = null;

            FilterPlayers(GetFilterFunc());

            IsRefreshRequired = false;
        }

        #region Cash&Trny Filter

        /// <summary>
        /// A new command instance is built on each get, and it can run only while in tournaments
        /// mode. When both filters are at their defaults the list is left as it is, and only the
        /// sorting column changes through IsInCashMode.
        /// </summary>
        public ICommand SwitchToCashModeCommand => new RelayCommand(() =>
                    {
                        IsInCashMode = true;

                        ConfigPlayersList.I.IsCashSelected = true;
                        ConfigPlayersList.I.Save();

                        if (!ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() || !ConfigPlayersList.I.PlayersCashFilter.IsDefault())
                        {
                            FilterPlayers(GetFilterFunc(), true);
                        }
                    }, 
                    () => !IsInCashMode);

        /// <summary>
        /// Handling is passed through DispatcherHelper.Invoke at Normal priority, so the config
        /// update and re-filter do not run directly on the thread that raised the event.
        /// </summary>
        private void OnTournamentsFilterChanged(PlayersTournametnsFilter filter)
        {
            DispatcherHelper.Invoke(() => OnTournamentsFilterChangedInternal(filter), DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTournamentsFilterChangedInternal(PlayersTournametnsFilter filter)
        {
            LogSessions.Main.EnterMethod("PlayerListViewModel.OnTournamentsFilterChanged");

            // The filter is saved even while cash mode is shown, so it applies on the next switch
            // to tournaments.
            ConfigPlayersList.I.PlayersTournamentsFilter = filter;
            ConfigPlayersList.I.Save();

            if (!IsInCashMode && !_isProcessingStatiscsCleared)
            {
                // A default filter becomes a null predicate, which keeps every player. This pass
                // is not sorted.
                FilterPlayers(filter.IsDefault() ? null : (x => x.HitsFilter(filter)));
            }

            LogSessions.Main.LeaveMethod("PlayerListViewModel.OnTournamentsFilterChanged");
        }

        private void OnCashFilterChanged(PlayersCashFilter filter)
        {
            DispatcherHelper.Invoke(() => OnCashFilterChangedInternal(filter), DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCashFilterChangedInternal(PlayersCashFilter filter)
        {
            LogSessions.Main.EnterMethod("PlayerListViewModel.OnCashFilterChanged");

            ConfigPlayersList.I.PlayersCashFilter = filter;
            ConfigPlayersList.I.Save();

            if (IsInCashMode && !_isProcessingStatiscsCleared)
            {
                // Same rule as the tournament handler, applied only in cash mode.
                FilterPlayers(filter.IsDefault() ? null : (x => x.HitsFilter(filter)));
            }

            LogSessions.Main.LeaveMethod("PlayerListViewModel.OnCashFilterChanged");
        }

        #endregion Cash&Trny Filter

        public RelayCommand<PlayerInListViewModel> OpenMainPopupCommand
        {
            get
            {
                return new RelayCommand<PlayerInListViewModel>(OpenMainPopupCommandHandler);
            }
        }

        /// <summary>
        /// Allows one FilterPlayers pass at a time. Later callers wait asynchronously and run in
        /// turn after the current pass releases it.
        /// </summary>
        private SemaphoreSlim _updatePlaySemaphore = new SemaphoreSlim(1, 1);
        public ICommand SwitchToTrnyModeCommand => new RelayCommand(() =>
                    {
                        IsInCashMode = false;

                        ConfigPlayersList.I.IsCashSelected = false;
                        ConfigPlayersList.I.Save();

                        if (!ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() || !ConfigPlayersList.I.PlayersCashFilter.IsDefault())
                        {
                            FilterPlayers(GetFilterFunc(), true);
                        }
                    }, 
                    () => IsInCashMode);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Func<PlayerInListViewModel, bool> GetFilterFunc()
        {
            // Returns null for a default filter, meaning no filtering. The returned lambda reads
            // the filter from ConfigPlayersList on each call rather than capturing it.
            if (IsInCashMode)
            {
                return !ConfigPlayersList.I.PlayersCashFilter.IsDefault() ? x => x.HitsFilter(ConfigPlayersList.I.PlayersCashFilter) : null;
            }
            return !ConfigPlayersList.I.PlayersTournamentsFilter.IsDefault() ? x => x.HitsFilter(ConfigPlayersList.I.PlayersTournamentsFilter) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void FilterPlayers(Func<PlayerInListViewModel, bool> filterFunc, bool toSort = false)
        {
            LogSessions.Main.EnterMethod("PlayerListViewModel.UpdateAllPlayers");
            // Logs the full call stack on every pass.
            LogSessions.Main.LogStackTrace("StackTrace", new StackTrace());

            // While clearing, the whole pass is skipped without taking the semaphore.
            if (!_isProcessingStatiscsCleared)
            {
                await _updatePlaySemaphore.WaitAsync();

                // Checked again after the wait, because loading or clearing may have changed while
                // this call was queued. If the check fails, nothing is assigned, but the semaphore
                // is still released.
                if (_playersRepository.IsLoaded && _baseStatsRepository.IsLoaded && !_isProcessingStatiscsCleared)
                {
                    IsUpdatingPlayers = true;
                    _processingCts = new CancellationTokenSource();

                    // Filtering and sorting run on a thread-pool task. The code after the await
                    // resumes on the caller's context, where the collections and views are
                    // assigned.
                    var players = await Task.Factory.StartNew(() =>
                    {
                        var filtered = new List<PlayerInListViewModel>();
                        foreach (var player in GetAllPlayersInListViewModel())
                        {
                            // Cancellation is checked once per player, and a cancelled pass
                            // returns what it has so far, which the check after the await then
                            // discards.
                            if (_processingCts.IsCancellationRequested)
                            {
                                break;
                            }

                            if (filterFunc == null || filterFunc(player))
                            {
                                filtered.Add(player);
                            }
                        }

                        // The keys are negated hands counts, so 500, 3 and 120 hands give keys
                        // -500, -3 and -120, and an ascending sort by key lists 500, 120, 3.
                        if (toSort)
                        {
                            if (IsInCashMode)
                            {
                                filtered.SortBy(x => -x.HandsData.WinningsSummary.CashWinData.HandsCount);
                            }
                            else
                            {
                                filtered.SortBy(x => -x.HandsData.WinningsSummary.TournamentsWinData.HandsCount);
                            }
                        }

                        return filtered.ToObservableCollection();
                    });

                    // A result is assigned only if its pass was not cancelled and no clearing is
                    // in progress.
                    if (!_processingCts.IsCancellationRequested && !_isProcessingStatiscsCleared)
                    {
                        FilteredPlayers = players;

                        if (toSort)
                        {
                            ToSortInUIThread = false;
                        }

                        // When the repository reports no players, the view is built over an empty
                        // list even if FilteredPlayers has items.
                        if (_playersRepository.GetPlayersCount() > 0)
                        {
                            LogSessions.Main.LogMessage("Setting FilteredPlayersView. Count = " + FilteredPlayers.Count);
                            FilteredPlayersView = new ListCollectionView(FilteredPlayers);
                        }
                        else
                        {
                            LogSessions.Main.LogMessage("Setting FilteredPlayerView. Count = 0, because _playersRepository.GetPlayersCount() == 0 and FilteredPlayers.Count = " + FilteredPlayers.Count);
                            FilteredPlayersView = new ListCollectionView(new List<PlayerInListViewModel>());
                        }

                        if (toSort)
                        {
                            ToSortInUIThread = true;
                        }

                        // Shows the repository's total player count, not the filtered count. With
                        // 1000 players and a filter matching 30, it still shows 1000.
                        PlayersCount = _playersRepository.PlayersCount;
                    }

                    // Cleared whether or not the result was assigned.
                    IsUpdatingPlayers = false;
                }

                _updatePlaySemaphore.Release();
            }

            LogSessions.Main.LeaveMethod("PlayerListViewModel.UpdateAllPlayers");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<PlayerInListViewModel> GetAllPlayersInListViewModel()
        {
            // Every call creates fresh PlayerInListViewModel objects for all players, so each pass
            // works on new view models.
            var allPlayerDatas = _playersRepository.GetAllPlayers();
            return SetupInitialHandsData(allPlayerDatas);
        }

        #region Search

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSearchStarted()
        {
            IsSearching = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSearchCompleted()
        {
            IsSearching = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void OnSearchedTextChanged(string searchedText)
        {
            IsUpdatingPlayers = true;
            // Runs on a worker task over all players, matching nicknames through
            // SearchHelper.SearchByContain with Int32.MaxValue as the limit argument. It ignores
            // the current mode and filters.
            var result = await Task.Factory.StartNew(() => SetupInitialHandsData(SearchHelper.SearchByContain(searchedText, _playersRepository.GetAllPlayers(), x => x.Player.Nickname, Int32.MaxValue)).ToObservableCollection());
            FoundPlayers = result;
            FoundPlayersView = new ListCollectionView(FoundPlayers);
            IsUpdatingPlayers = false;
        }

        #endregion Search

        #endregion Commands

        #region Populate Players Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<PlayerInListViewModel> SetupInitialHandsData(IEnumerable<PlayerHandsData> datas)
        {
            // Select is lazy, so the view models and base stats lookups happen when the caller
            // enumerates the result, which in both callers is inside a worker task. Base stats are
            // looked up by nickname and room.
            return datas.Select(a =>
                new PlayerInListViewModel(a, _baseStatsRepository.Get(a.Player.Nickname, a.Player.Room), false));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearPlayers()
        {
            // The order matters. The flag goes up first so that the filter resets below start no
            // pass, then the running pass is cancelled, the lists are dropped, and the flag comes
            // down last.
            _isProcessingStatiscsCleared = true;

            if (_processingCts != null)
            {
                _processingCts.Cancel();
            }

            FoundPlayers = null;
            FoundPlayersView = null;
            FilteredPlayers = null;
            FilteredPlayersView = null;
            IsSearching = false;
            PlayersCount = 0;

            CashFilter.ResetExecute();
            TournamentsFiter.ResetExecute();

            _isProcessingStatiscsCleared = false;
        }

        #endregion Populate Players Methods

        #region Popup

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OpenMainPopupCommandHandler(PlayerInListViewModel player)
        {
            LogSessions.UserActions.LogMessage("User opens main popup from players' list \"{0}\", {1}", player.Nickname, player.Room);

            // Statistics are fetched from PsdCache on a worker task, keyed by nickname and room.
            // No data for the player throws instead of opening the popup.
            var playerStatisticsData = await Task.Factory.StartNew(() => Workflow.Get<PsdCache>().GetPsd(player.Nickname.ToNicknameRoom(player.Room)));
            if (playerStatisticsData == null)
            {
                throw new InvalidOperationException("no data on the player");
            }
            
            // GetMajorGameType is called first with !IsInCashMode, and with IsInCashMode only when
            // that first call returns null.
            var gameTypeSelectedFromList = playerStatisticsData.GetMajorGameType(!IsInCashMode);
            if (gameTypeSelectedFromList == null)
            {
                gameTypeSelectedFromList = playerStatisticsData.GetMajorGameType(IsInCashMode);
            }

            // Preflop charts are restricted unless the subscription info reports IsSymmetric, and
            // a null anywhere along that chain counts as restricted.
            StatisticsPopupService.ShowMainPopup(
                player.Nickname,
                player.Room,
                gameTypeSelectedFromList,
                new StatisticsViewContext { IsOpenedFromPlayersList = true, IsPreflopChartsRestricted = !(LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsSymmetric ?? false) },
                null,
                playerStatisticsData);
        }

        #endregion Popup

        #region Event handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHandInfoLoaded(object info)
        {
            DispatcherHelper.Invoke(() =>
            {
                // Uses the mode the user last chose. If none was ever saved, it uses cash mode
                // when the repository reports more cash hands than tournament hands.
                IsInCashMode = ConfigPlayersList.I.IsCashSelected.HasValue ? ConfigPlayersList.I.IsCashSelected.Value : _playersRepository.CashHandsMoreThanTournaments;
                FilterPlayers(GetFilterFunc(), true);
            }, DispatcherPriority.Normal);
        }

        private void OnHandInfoProcessed(int count)
        {
            // Each base stats load starts a sorted pass with the current filter, and the count
            // argument is ignored.
            DispatcherHelper.Invoke(() => FilterPlayers(GetFilterFunc(), true), DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStatisticsCleared(object info)
        {
            ClearPlayers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNewHandsSaved(int countOfSavedHands)
        {
            // Fills the list only when it is empty, no pass is marked as running and at least one
            // hand was saved, as on the first import into an empty database.
            if (PlayersCount == 0 && !IsUpdatingPlayers && countOfSavedHands > 0)
            {
                // Picks the mode with more hands, and equal counts choose tournaments mode. For
                // example, 300 tournament hands and 300 cash hands give tournaments mode.
                IsInCashMode = _playersRepository.TourneyHandsCount < _playersRepository.CashHandsCount;
                FilterPlayers(GetFilterFunc(), true);
                IsRefreshRequired = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTourneyHandsProcessed(Hand hand)
        {
            // Each auto-imported hand rebuilds and re-sorts the list while fewer than 20 players
            // are counted. Above that, updates only raise the refresh flag through PlayerUpdated.
            if (PlayersCount < 20 && !IsUpdatingPlayers)
            {
                IsInCashMode = _playersRepository.TourneyHandsCount < _playersRepository.CashHandsCount;
                FilterPlayers(GetFilterFunc(), true);
                IsRefreshRequired = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTourneyHandsProcessed(PlayerHandsData hand)
        {
            // Checked before dispatching so that repeated player updates queue no dispatcher work
            // once the flag is already set.
            if (!IsRefreshRequired)
            {
                DispatcherHelper.Invoke(() => IsRefreshRequired = true, DispatcherPriority.Normal);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNewTourney(TournamentSummaryParseData summaryPD)
        {
            // Same 20-player threshold as for imported hands, but a new tournament summary keeps
            // the current mode.
            if (PlayersCount < 20 && !IsUpdatingPlayers)
            {
                FilterPlayers(GetFilterFunc(), true);
                IsRefreshRequired = false;
            }
        }

        #endregion Event handlers
    }
}
