/*
 * View model for a sessions window that switches between cash and tournament session views and
 * reloads them when a player, alias or date range is chosen, saving each choice to ConfigSessions.
 * Choosing a player fetches statistics data for that player's entries, gives it and the provider
 * to both session models, picks the mode from which kind of data exists, and loads only the
 * visible model. Switching mode later loads the other model if it has not been loaded yet.
 * CashSessions and TournamentSessions must be assigned before these callbacks run, since they are
 * used without null checks.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class SessionsWindowViewModel : ObservableObject, IPlayerDialogObserver, IDisposable
    {
        private readonly PlayersRepository _players = new PlayersRepository();
        private ReportDateRangeViewModel _dateRange;
        private CashSessionsViewModel _cashSessions;
        private TournamentSessionsViewModel _tournamentSessions;
        private PlayerDialogViewModel _playerDialog;
        private NavigationMenuViewModel _navigationMenu;
        private bool _isLoading;
        private bool _isTourneysMode;

        public ReportDateRangeViewModel DateRange
        {
            get => _dateRange;
            set
            {
                _dateRange = value;
                RaisePropertyChanged(nameof(DateRange));
            }
        }

        public CashSessionsViewModel CashSessions
        {
            get => _cashSessions;
            set
            {
                _cashSessions = value;
                RaisePropertyChanged(nameof(CashSessions));
            }
        }

        public TournamentSessionsViewModel TournamentSessions
        {
            get => _tournamentSessions;
            set
            {
                _tournamentSessions = value;
                RaisePropertyChanged(nameof(TournamentSessions));
            }
        }

        public PlayerDialogViewModel PlayerDialog
        {
            get => _playerDialog;
            set
            {
                _playerDialog = value;
                RaisePropertyChanged(nameof(PlayerDialog));
            }
        }

        public NavigationMenuViewModel NavigationMenu
        {
            get => _navigationMenu;
            set
            {
                _navigationMenu = value;
                RaisePropertyChanged(nameof(NavigationMenu));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsTourneysMode
        {
            get => _isTourneysMode;
            set
            {
                // Returning early on an unchanged value skips the change notification, the config
                // save and any reload.
                if(_isTourneysMode == value) return;

                _isTourneysMode = value;
                RaisePropertyChanged(nameof(IsTourneysMode));
                UpdateSelectedSessions();
            }
        }

        public ISessionsViewModel SelectedSessions => IsTourneysMode ? TournamentSessions : CashSessions;

        /// <summary>
        /// As async void, callers return before loading finishes and cannot catch its exceptions.
        /// IsLoading covers only the statistics fetch, not the final Load.
        /// </summary>
        private async void SetPlayerInfo(IPlayersProvider playersProvider)
        {
            IsLoading = true;
            var personalStatisticsData = await AliasHelper.GetPlayersPsdAsync(playersProvider.GetPlayers().ToList());
            IsLoading = false;

            // A null result leaves both session models holding the previous player's data.
            if (personalStatisticsData == null) return;

            CashSessions.Psd = personalStatisticsData;
            // Both models are marked unloaded so that whichever one is not loaded now reloads with
            // the new data when the mode switches to it.
            CashSessions.IsLoaded = false;
            TournamentSessions.IsLoaded = false;
            TournamentSessions.Psd = personalStatisticsData;
            CashSessions.Players = playersProvider;
            TournamentSessions.Players = playersProvider;

            // Cash data wins when both kinds exist. Cash only gives cash mode, tournaments only
            // gives tournament mode, and neither gives cash mode.
            if (CashSessions.Psd.HasCashDatas() || !CashSessions.Psd.HasTourneyDatas())
            {
                IsTourneysMode = false;
            }
            else
            {
                IsTourneysMode = true;
            }

            await SelectedSessions.Load();
        }

        public void OnPlayerAliasSelected(PlayerAlias alias)
        {
            // Only one of the alias id and the player is kept, so the other choice is cleared
            // before saving.
            ConfigSessions.I.LastSelectedAliasId = alias.Id;
            ConfigSessions.I.LastSelectedPlayer = null;
            ConfigSessions.I.Save();
            SetPlayerInfo(alias);
        }

        public void OnPlayerSelected(NicknameRoom player)
        {
            // Zero clears any alias choice so that the stored player is the active selection.
            ConfigSessions.I.LastSelectedAliasId = 0;
            ConfigSessions.I.LastSelectedPlayer = player;
            ConfigSessions.I.Save();
            SetPlayerInfo(player);
        }

        /// <summary>
        /// Both models take the new range, but only the visible one loads now. The other one loads
        /// later through UpdateSelectedSessions, because IsLoaded is false.
        /// </summary>
        private async void LoadSessions(ReportDateRange dateRange)
        {
            ConfigSessions.I.DateRange = dateRange;

            ConfigSessions.I.Save();
            CashSessions.IsLoaded = false;
            TournamentSessions.IsLoaded = false;

            CashSessions.ReportDateRange = dateRange;
            TournamentSessions.ReportDateRange = dateRange;

            await SelectedSessions.Load();
        }

        private async void UpdateSelectedSessions()
        {
            // In the else branch the mode is saved only after Load completes, so if Load throws,
            // the saved mode stays unchanged.
            if (SelectedSessions.IsLoaded)
            {
                ConfigSessions.I.IsTourniesSessionsSelected = IsTourneysMode;
                ConfigSessions.I.Save();
            }
            else
            {
                await SelectedSessions.Load();

                ConfigSessions.I.IsTourniesSessionsSelected = IsTourneysMode;
                ConfigSessions.I.Save();
            }
        }

        public void Dispose()
        {
            // The null-conditional calls allow disposal before either session model has been
            // assigned.
            CashSessions?.Dispose();
            TournamentSessions?.Dispose();
        }
    }
}
