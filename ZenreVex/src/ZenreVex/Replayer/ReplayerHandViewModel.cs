/*
 * Keeps the view state of one poker hand in a replayer: pot amount and chip heaps, board cards,
 * pot odds, seat view models, and on-screen positions scaled to the current replayer size. The
 * hand is stored as an ordered list of ReplayerHandState snapshots with a current index. The
 * navigation observer methods pick a target snapshot and apply it through SetHandState, then add
 * street-change animations, then move the index. SetHandState compares the target with the
 * snapshot at the current index, so the index must still point at the old state when it runs. Size
 * changes rescale every layout value from the ReplayerProfile and rearrange the seats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;
using Gurock.SmartInspect;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandViewModel : ObservableObject, IReplayerHandNavigationStateProvider, IReplayerHandNavigationObserver
    {
        private Hand _hand;
        private string _nicknameOnPrefferedSeat;
        private readonly bool _isMini;
        
        #region Events

        /// <summary>
        /// Raised with the new street when moving forward into a later street, after seat bets have
        /// been sent toward the pot.
        /// </summary>
        public event Action<Streets> StreetCardsAnimated;
        /// <summary>
        /// Raised with the street being left when stepping back into an earlier street.
        /// </summary>
        public event Action<Streets> StreetCardsBackAnimated;
        /// <summary>
        /// Raised at the end of each successful SetHandState with the old state, the new state and
        /// whether the move goes forward.
        /// </summary>
        public event Action<ReplayerHandViewModel, ReplayerHandStateChangedEventArgs> HandStateChanged;

        #endregion

        #region Properties

        public Hand Hand
        {
            get { return _hand; }
            set { _hand = value; }
        }

        public string NicknameOnPrefferedSeat
        {
            get { return this._nicknameOnPrefferedSeat; }
            set { this._nicknameOnPrefferedSeat = value; }
        }

        public bool IsMini
        {
            get { return _isMini; }
        }

        /// <summary>
        /// Throws if CurrentHandStateIndex is outside HandStates.
        /// </summary>
        public ReplayerHandState CurrentHandState
        {
            get { return HandStates[CurrentHandStateIndex]; }
        }

        private List<ReplayerHandState> _handStates;
        public List<ReplayerHandState> HandStates
        {
            get { return this._handStates; }
            set { this._handStates = value; }
        }

        /// <summary>
        /// Passed to each seat view model when it is created and whenever seats are arranged.
        /// </summary>
        public int TableSize;

        private ReplayerProfile _replayerProfile;
        public ReplayerProfile ReplayerProfile
        {
            get { return _replayerProfile; }
            set { _replayerProfile = value; }
        }

        private BitmapImage _tableImage;
        public BitmapImage TableImage
        {
            get { return this._tableImage; }
            set { this._tableImage = value; }
        }

        private List<ReplayerSeatViewModel> _seats;
        public List<ReplayerSeatViewModel> Seats
        {
            get { return this._seats; }
            set { this._seats = value; }
        }

        private Size _replayerSize;
        public Size ReplayerSize
        {
            get { return this._replayerSize; }
            // Seats are rearranged and layout values rescaled before the change notification, so
            // bindings see updated positions.
            set
            {
                this._replayerSize = value;
                this.OnReplayerSizeChanged();
                this.RaisePropertyChanged("ReplayerSize");
            }
        }

        private Point _playingAreaVerticalOffset;
        public Point PlayingAreaVerticalOffset
        {
            get { return this._playingAreaVerticalOffset; }
            set
            {
                this._playingAreaVerticalOffset = value;
                this.RaisePropertyChanged("PlayingAreaVerticalOffset");
            }
        }

        private Point _boardCardsStartPoint;
        public Point BoardCardsStartPoint
        {
            get { return this._boardCardsStartPoint; }
            set
            {
                this._boardCardsStartPoint = value;
                this.RaisePropertyChanged("BoardCardsStartPoint");
            }
        }

        private Point _potStartPoint;
        public Point PotStartPoint
        {
            get { return this._potStartPoint; }
            set
            {
                this._potStartPoint = value;
                this.RaisePropertyChanged("PotStartPoint");
            }
        }

        private Point _potChipsStartPoint;
        public Point PotChipsStartPoint
        {
            get { return this._potChipsStartPoint; }
            set
            {
                this._potChipsStartPoint = value;
                this.RaisePropertyChanged("PotChipsStartPoint");
            }
        }

        private double _potFontSize;
        public double PotFontSize
        {
            get { return this._potFontSize; }
            set
            {
                this._potFontSize = value;
                this.RaisePropertyChanged("PotFontSize");
            }
        }

        private double _boardCardWidth;
        public double BoardCardWidth
        {
            get { return this._boardCardWidth; }
            set
            {
                this._boardCardWidth = value;
                this.RaisePropertyChanged("BoardCardWidth");
            }
        }

        private List<Card> _boardCards;
        public List<Card> BoardCards
        {
            get { return this._boardCards; }
            set
            {
                this._boardCards = value;
                this.RaisePropertyChanged("BoardCards");
            }
        }

        private double _pot;
        public double Pot
        {
            get { return this._pot; }
            set
            {
                this._pot = value;
                this.RaisePropertyChanged("Pot");
            }
        }

        private List<List<ReplayerChip>> _potChipHeaps;
        public List<List<ReplayerChip>> PotChipHeaps
        {
            get { return this._potChipHeaps; }
            set
            {
                this._potChipHeaps = value;
                this.RaisePropertyChanged("PotChipHeaps");
            }
        }

        private double _initialPot;

        public double InitialPot
        {
            get { return this._initialPot; }
            set
            {
                this._initialPot = value;
                this.RaisePropertyChanged("InitialPot");
            }
        }

        private int _currentHandStateIndex;
        /// <summary>
        /// Has no change notification; the navigation methods assign it directly after applying a
        /// state.
        /// </summary>
        public int CurrentHandStateIndex
        {
            get { return this._currentHandStateIndex; }

            set { this._currentHandStateIndex = value; }
        }

        private double _chipWidth;
        public double ChipWidth
        {
            get { return this._chipWidth; }

            set
            {
                this._chipWidth = value;
                this.RaisePropertyChanged("ChipWidth");
            }
        }

        private double _colorMarkerWidth;
        public double ColorMarkerWidth
        {
            get { return this._colorMarkerWidth; }

            set
            {
                this._colorMarkerWidth = value;
                this.RaisePropertyChanged("ColorMarkerWidth");
            }
        }

        private PotOdds _potOdds;
        public PotOdds PotOdds
        {
            get { return this._potOdds; }

            set
            {
                this._potOdds = value;
                this.RaisePropertyChanged("PotOdds");
            }
        }

        #endregion

        /// <summary>
        /// Applies a snapshot to the bound properties. With animated set, each seat animates from
        /// the snapshot at CurrentHandStateIndex to the target, so callers must apply the state
        /// before moving the index. Any exception is logged and swallowed, which can leave the view
        /// partly updated.
        /// </summary>
        public void SetHandState(ReplayerHandState handState, bool animated)
        {
            try
            {
                // Shows the pot in big blinds or in plain amounts depending on the replayer
                // config.
                Pot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.PotInBB, 2) : Math.Round(handState.Pot, 2)).Rounded(2);
                // Chip heaps are always built from the initial pot in plain amounts, even when the
                // pot label shows big blinds, and are limited by the profile's heap and per-heap
                // chip maximums.
                PotChipHeaps = ChipHelper.GetChipHeaps(ChipHelper.GetChips(handState.InitialPot.Rounded(2), this.ReplayerProfile.Chips), this.ReplayerProfile.MaxChipHeapsInPot, this.ReplayerProfile.MaxChipsInHeap);
                InitialPot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.InitialPotInBB, 2) : Math.Round(handState.InitialPot, 2)).Rounded(2);
                // Copies the board list so the view model does not share the snapshot's list.
                BoardCards = handState.BoardCards != null ? handState.BoardCards.ToList() : null;
                PotOdds = handState.PotOdds;

                // The first applied state creates the seat view models; later states update them
                // in place by position, which assumes every snapshot lists seats in the same order
                // and count.
                if (Seats == null)
                {
                    Seats = handState.Seats.Select(x => GetReplayerSeatViewModel(x)).ToList();
                }
                else
                {
                    for (int i = 0; i < handState.Seats.Count; i++)
                    {
                        Seats[i].SetState(handState.Seats[i]);
                        if (animated)
                        {
                            // Direction comes from StateIndex order. Example: current snapshot
                            // StateIndex 3 and target 4 uses the forward animation; target 2 uses
                            // the backward one.
                            if (HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex)
                            {
                                Seats[i].AnimateStateSwitchToNext(this.HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            }
                            else
                            {
                                Seats[i].AnimateStateSwitchToPrevious(this.HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            }
                        }
                    }
                }

                if (this.HandStateChanged != null)
                {
                    // The forward flag uses the same StateIndex comparison as the seat animations.
                    this.HandStateChanged(this, new ReplayerHandStateChangedEventArgs(CurrentHandStateIndex >= 0 && CurrentHandStateIndex < this.HandStates.Count ? this.HandStates[CurrentHandStateIndex] : null, handState, this.HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex));
                }
            }
            catch (Exception ee)
            {
                LogSessions.Main.LogException("in ReplayerHandViewModel.SetHandState", ee);
            }
        }

        /// <summary>
        /// Called after SetHandState when moving forward. A change to a later street first sets
        /// each seat's bet and chip display from its previous-state bet and starts the chips-to-pot
        /// animation toward PotChipsStartPoint, then raises StreetCardsAnimated. Errors are logged
        /// and swallowed.
        /// </summary>
        public void AddAnimationsToNextState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                if (newHandState != null && prevHandState != null)
                {
                    // post flop actions
                    if (newHandState.Street > prevHandState.Street)
                    {
                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        // BET COLLECTING ANIMATION
                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        if (this.Seats != null)
                        {
                            this.Seats.NotNull().ForEach(x =>
                            {
                                // Seats are matched to the previous snapshot by nickname, not by
                                // position.
                                var prevSeatState = prevHandState.GetSeatState(x.Nickname);

                                x.BetAmount = ((ConfigReplayer.I.ShowBbsInsteadOfAmounts ? prevSeatState.BetAmountInBB : prevSeatState.BetAmount).Rounded(2));
                                x.ChipsAmount = prevSeatState.BetAmount.Rounded(2); // this is needed for bet collection animation if the move is instant. If the move is animated, than chip amount will be changed in proper time in the animation itself
                                x.RaiseChipsToPotAnimated(this.PotChipsStartPoint);
                            });
                        }

                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        // DEAL STREET CARDS
                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        this.StreetCardsAnimated?.Invoke(newHandState.Street);
                    }
                }

                // This runs whether or not the street changed, so reaching the final state clears
                // the pot text and chips even within one street.
                if (newHandState != null && newHandState.IsFinalState) // hand final state
                {
                    //---------------------------------------------------------
                    //---------------------------------------------------------
                    // COLLECT POT
                    //---------------------------------------------------------
                    //---------------------------------------------------------
                    this.Pot = 0.0;
                    this.InitialPot = 0.0;
                    this.PotChipHeaps = null;
                }
            }
            catch (Exception ee)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToNextState", ee);
            }
        }

        /// <summary>
        /// Called after SetHandState when moving backward. Only a change to an earlier street does
        /// anything here.
        /// </summary>
        public void AddAnimationsToPreviosState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                if (prevHandState != null)
                {
                    // The street comparison reads newHandState without a null check; an exception
                    // here goes to the logging handler below.
                    if (newHandState.Street < prevHandState.Street)
                    {
                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        // DEAL STREET CARDS
                        //---------------------------------------------------------
                        //---------------------------------------------------------
                        this.BoardCards = prevHandState.BoardCards.ToList(); // BoardCards are already visible. Animation must be suspended by BoardCards_IsVisibleChanged

                        // Passes the street being left, not the one being returned to, so
                        // listeners know which cards to animate away.
                        this.StreetCardsBackAnimated?.Invoke(prevHandState.Street);
                    }
                }
            }
            catch (Exception ee)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToPreviosState", ee);
            }
        }

        /// <summary>
        /// Recomputes every size-dependent value. Profile values are multiplied by the replayer
        /// size; for example, a profile BoardCardWidth of 0.05 at width 800 gives 40. Without a
        /// profile, only the seats are arranged.
        /// </summary>
        public void OnReplayerSizeChanged()
        {
            var size = this.ReplayerSize;

            // Null entries in Seats are skipped.
            if (this.Seats != null) this.Seats.ForEach(x => x?.Arrange(size, this.ReplayerProfile, this.TableSize));

            if (this.ReplayerProfile != null)
            {
                this.BoardCardWidth = this.ReplayerProfile.BoardCardWidth * size.Width;

                // Points are scaled on both axes, while widths use only the replayer width.
                this.PotChipsStartPoint = this.ReplayerProfile.PotChipsStartPoint.Scale(size.Width, size.Height);
                this.ChipWidth = size.Width * this.ReplayerProfile.ChipWidth;
                this.ColorMarkerWidth = size.Width * this.ReplayerProfile.ColorMarkerWidth;

                this.BoardCardsStartPoint = this.ReplayerProfile.BoardTopLeftCorner.Scale(size.Width, size.Height);
                this.PotStartPoint = this.ReplayerProfile.PotTopLeftCorner.Scale(size.Width, size.Height);
            }
        }

        #region Implementation of IReplayerHandNavigationStateProvider

        public Streets CurrentStreet
        {
            get { return this.CurrentHandState.Street; }
        }

        /// <summary>
        /// True while a later snapshot exists; with five states, index 3 allows moving forward and
        /// index 4 does not.
        /// </summary>
        public bool IsNextActionAvailable
        {
            get { return CurrentHandStateIndex < HandStates.Count - 1; }
        }

        /// <summary>
        /// The first snapshot, index 0, has no previous action.
        /// </summary>
        public bool IsPreviousActionAvailable
        {
            get
            {
                return CurrentHandStateIndex > 0;
            }
        }

        /// <summary>
        /// Comes from the parsed hand, not from the snapshots.
        /// </summary>
        public Streets LastStreet
        {
            get { return this.Hand.LastStreet; }
        }

        public event Action StateUpdated;

        #endregion

        #region Implementation of IReplayerHandNavigationObserver

        /// <summary>
        /// The order is required: SetHandState and AddAnimationsToNextState both need the index
        /// still on the old state. For example, at index 3 the target is HandStates[4], the old
        /// state is HandStates[3], and only then does the index become 4. Calling at the last index
        /// throws when reading the list.
        /// </summary>
        public void OnNextAction()
        {
            ReplayerHandState newHandState = HandStates[CurrentHandStateIndex + 1];
            SetHandState(newHandState, true);

            this.AddAnimationsToNextState(HandStates[CurrentHandStateIndex], newHandState);
            CurrentHandStateIndex++;
        }

        /// <summary>
        /// Mirrors OnNextAction: the state is applied with the index still on the old state, then
        /// the street-back animation runs, then the index drops by one. Calling at index 0 throws.
        /// </summary>
        public void OnPreviousAction()
        {
            ReplayerHandState newHandState = HandStates[CurrentHandStateIndex - 1];
            SetHandState(newHandState, true);

            this.AddAnimationsToPreviosState(this.HandStates[CurrentHandStateIndex], newHandState);
            CurrentHandStateIndex--;
        }

        /// <summary>
        /// Jumps without animation to the first snapshot of the given street; if no snapshot has
        /// that street, nothing changes.
        /// </summary>
        public void OnSwitchStreet(Streets street)
        {
            var state = HandStates.FirstOrDefault(x => x.Street == street);
            if (state != null)
            {
                SetHandState(state, false);
                CurrentHandStateIndex = HandStates.IndexOf(state);
            }
        }

        /// <summary>
        /// Applies the last snapshot without animation; requires HandStates to be non-empty.
        /// </summary>
        public void OnSkipToEnd()
        {
            SetHandState(HandStates.Last(), false);
            CurrentHandStateIndex = HandStates.Count - 1;
        }

        /// <summary>
        /// Returns to the first snapshot without animation; the forward flag passed to
        /// HandStateChanged still comes from comparing with the state being left.
        /// </summary>
        public void OnReset()
        {
            SetHandState(HandStates[0], false);
            CurrentHandStateIndex = 0;
        }

        #endregion

        /// <summary>
        /// Each seat view model gets the current profile, table size and this hand view model.
        /// </summary>
        private ReplayerSeatViewModel GetReplayerSeatViewModel(ReplayerSeatState state)
        {
            return new ReplayerSeatViewModel(state, this.ReplayerProfile, this.TableSize, this);
        }
    }
}
