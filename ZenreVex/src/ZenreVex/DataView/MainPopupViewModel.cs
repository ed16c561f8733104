/*
 * Backs the main statistics popup: it exposes the nickname and hands text as notifying properties,
 * holds the current data and view context, and reacts to profile and game type choices passed in
 * through the observer callbacks. Every switch ends by asking StatisticsPopupService to reopen the
 * popup with a game type, a profile id and a flag. The two mode commands pass true to enter hero
 * statistics mode and false to leave it, and both observer callbacks always pass false. Data and
 * Context must be set before either command runs, because the commands read them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class MainPopupViewModel : ObservableObject, ISwitchProfileDialogObserver
    {
        #region Члены

        private StatisticsViewData _data;
        private StatisticsViewContext _context;
        private string _nickname;
        private string _handsString;
        private ColorMarkerDialogViewModel _colorMarkerDialog;

        private SwitchGametypeProfileDialogViewModel<PopupProfile> _switchGametypeProfileDialog;

        #endregion

        #region Свойства

        public StatisticsViewData Data
        {
            get { return _data; }
            set { _data = value; }
        }
        
        public StatisticsViewContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public string Nickname
        {
            get { return _nickname; }
            set
            {
                _nickname = value;
                RaisePropertyChanged(nameof(Nickname));
            }
        }
        /// <summary>
        /// Строка после ника с количеством раздач.
        /// </summary>
        public string HandsString
        {
            get { return _handsString; }
            set
            {
                _handsString = value;
                RaisePropertyChanged(nameof(HandsString));
            }
        }

        public ColorMarkerDialogViewModel ColorMarkerDialog
        {
            get { return _colorMarkerDialog; }
            set
            {
                _colorMarkerDialog = value;
                RaisePropertyChanged(nameof(ColorMarkerDialog));
            }
        }

        public SwitchGametypeProfileDialogViewModel<PopupProfile> SwitchGametypeProfileDialog
        {
            get { return _switchGametypeProfileDialog; }
            set
            {
                _switchGametypeProfileDialog = value;
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand. Its can-execute check is the negation of the one
        /// behind SwitchBackToPlayersStats, so exactly one of the two is enabled at a time.
        /// </summary>
        public ICommand SwitchToHerosStatisticsMode
        {
            get { return new RelayCommand(SwitchToHerosStatisticsModeExecute, SwitchToHerosStatisticsModeCanExecute); }
        }

        public ICommand SwitchBackToPlayersStats
        {
            get { return new RelayCommand(SwitchBackToPlayersStatsCommand, SwitchBackToPlayersStatsCanExecute); }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Stores the chosen profile on the game type, sets RequiresProfilesDialog and saves the
        /// config before reopening the popup in player mode.
        /// </summary>
        public void OnProfileSwitched(GameTypeOption gameType, int profileId)
        {
            gameType.PopupProfileId = profileId;
            ConfigGameTypes.I.RequiresProfilesDialog = true;
            ConfigGameTypes.I.Save();

            StatisticsPopupService.ReopenMainPopup(this, gameType, profileId, false);
        }

        public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
        {
            // The game type goes to the front of the recent list only when no equal entry exists,
            // so choosing it again neither duplicates nor moves it. The config is saved in either
            // case.
            if (!ConfigGameTypes.I.PreviousGameTypesInPopup.Any(x => x.Equals(gameType)))
            {
                ConfigGameTypes.I.PreviousGameTypesInPopup.InsertAndRefresh(0, gameType);
            }
            ConfigGameTypes.I.Save();

            StatisticsPopupService.ReopenMainPopup(this, gameType, profileId, false);
        }

        private void SwitchToHerosStatisticsModeExecute()
        {
            StatisticsPopupService.ReopenMainPopup(this, Data.GameTypeOption, Context.PopupProfile.Id, true);
        }
    
        private bool SwitchToHerosStatisticsModeCanExecute()
        {
            return !Context.IsHerosStatisticsMode;
        }

        private void SwitchBackToPlayersStatsCommand()
        {
            StatisticsPopupService.ReopenMainPopup(this, Data.GameTypeOption, Context.PopupProfile.Id, false);
        }

        private bool SwitchBackToPlayersStatsCanExecute()
        {
            return Context.IsHerosStatisticsMode;
        }
        #endregion
    }
}
