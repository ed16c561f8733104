using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public partial class ReplayerNavigationViewModel
    {
        /// <summary>
        /// The replayer's buttons: the next and previous action, the streets, skip to the end, play (an action each
        /// interval of the settings), stop while playing, reset when stopped after some action; and, with a hand
        /// list, its next and previous hand.
        /// </summary>
        public ReplayerNavigationViewModel(IReplayerHandListNavigationStateProvider listStateProvider, IReplayerHandListNavigationObserver listObserver)
        {
            this.listStateProvider = listStateProvider;
            this.listObserver = listObserver;
            // Hand-list navigation needs both the list provider and its observer. The next and
            // previous hand commands test this first, so their can-checks never reach a null
            // provider.
            ShowHandListNavigation = listStateProvider != null && listObserver != null;

            // All commands but the hand ones read stateProvider and call observer. Both start
            // null, so OnHandNavigationStateProviderChanged and OnHandNavigationObserverChanged
            // must run before any of these commands is queried or run.
            NextActionCommand = new RelayCommand(next, nextCan);
            PreviousActionCommand = new RelayCommand(previous, previousCan);
            PlayCommand = new RelayCommand(OnPlay, playCan);
            StopCommand = new RelayCommand(OnStop, stopCan);
            ResetCommand = new RelayCommand(reset, resetCan);
            SwitchStreetCommand = new RelayCommand<Streets>(switchStreet, switchStreetCan);
            SkipToEndCommand = new RelayCommand(skipToEnd, skipToEndCan);
            NextHandCommand = new RelayCommand(nextHand, () => ShowHandListNavigation && nextHandCan());
            PreviousHandCommand = new RelayCommand(previousHand, () => ShowHandListNavigation && previousHandCan());
        }
    }
}
