/*
 * Drives replay navigation within one hand and across a hand list. Each private action/condition
 * pair, such as next and nextCan, reads availability from a state provider and forwards the
 * request to an observer. Auto-play runs a DispatcherTimer that advances one action per tick until
 * no next action remains. OnHandNavigationObserverChanged and OnHandNavigationStateProviderChanged
 * must be called before any navigation or OnPlay, because those dereference the fields they set.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public partial class ReplayerNavigationViewModel : ObservableObject
    {
        #region Attributes

        /// <summary>
        /// Supplies availability flags and street positions; the paired observer receives every
        /// in-hand navigation request.
        /// </summary>
        private IReplayerHandNavigationStateProvider stateProvider;
        private IReplayerHandNavigationObserver observer;

        /// <summary>
        /// List-level counterparts, used only by nextHand, previousHand and their conditions;
        /// nothing in this class assigns them, so those handlers throw while they are null.
        /// </summary>
        private IReplayerHandListNavigationStateProvider listStateProvider;
        private IReplayerHandListNavigationObserver listObserver;

        /// <summary>
        /// Rebuilt on each OnPlay and kept so OnStop and the tick handler can stop it.
        /// </summary>
        private DispatcherTimer actionTimer;

        #endregion

        #region Properties

        /// <summary>
        /// Raises no change notification, so bindings see only the value present when they first
        /// read it.
        /// </summary>
        private bool showHandListNavigation;
        public bool ShowHandListNavigation
        {
            get { return showHandListNavigation; }
            set { showHandListNavigation = value; }
        }

        private bool isPlaying;
        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                isPlaying = value;
                RaisePropertyChanged("IsPlaying");
            }
        }

        private Streets currentStreet;
        public Streets CurrentStreet
        {
            get { return currentStreet; }
            set
            {
                currentStreet = value;
                RaisePropertyChanged("CurrentStreet");
            }
        }

        public ICommand NextActionCommand { get; set; }
        public ICommand PreviousActionCommand { get; set; }
        public ICommand PlayCommand { get; set; }
        public ICommand StopCommand { get; set; }
        public ICommand ResetCommand { get; set; }
        public RelayCommand<Streets> SwitchStreetCommand { get; set; }
        public ICommand SkipToEndCommand { get; set; }

        public RelayCommand NextHandCommand { get; set; }
        public RelayCommand PreviousHandCommand { get; set; }

        #endregion

        #region Methods

        #region Ctor

        /// <summary>
        /// Updates the bound street before telling the observer to move there.
        /// </summary>
        private void switchStreet(Streets obj)
        {
            CurrentStreet = obj;
            observer.OnSwitchStreet(obj);
        }

        #endregion

        public ReplayerNavigationViewModel OnHandNavigationObserverChanged(IReplayerHandNavigationObserver observer)
        {
            this.observer = observer;
            return this;
        }
        
        public ReplayerNavigationViewModel OnHandNavigationStateProviderChanged(IReplayerHandNavigationStateProvider state)
        {
            this.stateProvider = state;
            // Resyncs the displayed street from the new provider.
            CurrentStreet = stateProvider.CurrentStreet;
            return this;
        }

        /// <summary>
        /// Does nothing while already playing; at the end of a hand it first resets, so playback
        /// starts over instead of stopping on the first tick.
        /// </summary>
        public void OnPlay()
        {
            if (IsPlaying)
            {
                return;
            }

            if (!stateProvider.IsNextActionAvailable)
            {
                observer.OnReset();
            }

            IsPlaying = true;

            // The interval is read from configuration on every start, so a changed setting applies
            // at the next play.
            actionTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(Config.ConfigReplayer.I.AutoPlayActionIntervalMs)
            };

            actionTimer.Tick += timer_Event;
            actionTimer.Start();
        }

        public void OnStop()
        {
            if (IsPlaying)
            {
                if (actionTimer != null)
                {
                    actionTimer.Stop();
                }

                IsPlaying = false;
            }
        }

        /// <summary>
        /// Advances one action per tick and stops once the hand ends. InvalidateRequerySuggested is
        /// needed because timer-driven changes do not make WPF re-check the commands' CanExecute.
        /// </summary>
        private void timer_Event(object sender, EventArgs e)
        {
            if (stateProvider.IsNextActionAvailable)
            {
                observer.OnNextAction();
            }
            else
            {
                actionTimer.Stop();
                IsPlaying = false;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        private void next()
        {
            // Stops playback first so a manual step is not followed by an extra timer step.
            OnStop();
            observer.OnNextAction();
        }

        private bool nextCan()
        {
            return stateProvider.IsNextActionAvailable;
        }

        private void previous()
        {
            OnStop();
            observer.OnPreviousAction();
        }

        private bool previousCan()
        {
            return stateProvider.IsPreviousActionAvailable;
        }

        /// <summary>
        /// Allows any street whose enum value does not exceed LastStreet, so the order of the
        /// Streets values matters.
        /// </summary>
        private bool switchStreetCan(Streets street)
        {
            return stateProvider.LastStreet >= street;
        }

        private void skipToEnd()
        {
            // Playback is not stopped here; on its next tick the timer finds no next action and
            // stops itself.
            observer.OnSkipToEnd();
        }

        private bool skipToEndCan()
        {
            return stateProvider.IsNextActionAvailable;
        }
        
        private bool playCan()
        {
            return !IsPlaying;
        }

        private void reset()
        {
            observer.OnReset();
        }

        private bool resetCan()
        {
            // Reset requires playback to be stopped and the replay to be past its first action.
            return !IsPlaying && stateProvider.IsPreviousActionAvailable;
        }

        private bool stopCan()
        {
            return IsPlaying;
        }
        
        private void nextHand()
        {
            listObserver.OnNextHand();
        }

        private bool nextHandCan()
        {
            return listStateProvider.IsNextHandAvailable;
        }

        private void previousHand()
        {
            listObserver.OnPreviousHand();
        }

        private bool previousHandCan()
        {
            return listStateProvider.IsPreviousHandAvailable;
        }

        #endregion
    }
}
