/*
 * Holds the display state of one replayer seat and turns changes between replay states into events
 * that the view animates. SetState copies a ReplayerSeatState into observable properties.
 * AnimateStateSwitchToNext and AnimateStateSwitchToPrevious compare two states and raise the
 * matching events. Arrange converts the profile's size-relative seat layout into pixel positions
 * and font sizes. Most setters raise change notifications only when the value really changes.
 * Setting ChipsAmount rebuilds ChipHeaps from ReplayerProfile, so the profile must be assigned
 * before any bet is set. Arrange reads SeatNmb and PocketCards, so it only finds the right seat
 * and shows face-up cards after SetState has filled them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatViewModel : ObservableObject
    {
        /// <summary>
        /// The first value is the won amount passed to the chip animation; AnimateStateSwitchToNext
        /// always passes 0 for the second.
        /// </summary>
        public delegate void OnChipsToWinnerAnimated(double wonChips, double wonAmount);
        /// <summary>
        /// The first value is the change in the real bet, and the second is the change in the
        /// displayed bet, which may be in big blinds.
        /// </summary>
        public delegate void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount);

        #region Events
        public event Action ChipsAnimated;
        public event Action ChipsBackAnimated;
        public event Action<Point> ChipsToPotAnimated;
        public event Action<Point> ChipsToPotBackAnimated;
        public event OnExtraChipsAnimated ExtraChipsAnimated;
        public event OnExtraChipsAnimated ExtraChipsBackAnimated;
        public event OnChipsToWinnerAnimated ChipsToWinnerAnimated;
        public event Action<ActionTypes> ActionAnimated;
        public event Action IsActiveAnimated;
        public event Action FoldAnimated;
        public event Action FoldBackAnimated;
        #endregion

        /// <summary>
        /// Read only by AnimateStateSwitchToPrevious for the pot's chip start point, so it must be
        /// set before stepping back out of a board-dealing state.
        /// </summary>
        public ReplayerHandViewModel ParentHandViewModel { get; set; }

        /// <summary>
        /// A plain field with no change notification; SetState fills it and Arrange uses it to look
        /// up this seat's layout.
        /// </summary>
        public int SeatNmb;
        public ReplayerProfile ReplayerProfile { get; set; }
        private bool isBetAmountToTheLeftOfChips;
        private RectViewModel seatBounds;

        private List<ReplayerCardViewModel> hiddenCards;
        private List<ReplayerCardViewModel> visibleCards;
        private Point chipsLeftBottomCorner;
        private Point dealerChipPoint;
        private double chipWidth;
        private double cardWidth;
        private double nicknameFontSize;
        private double stacksizeFontSize;
        private double actionFontSize;
        private double positionFontSize;
        private string stacksizeForeground;

        private double stacksize;
        private string nickname;
        private double betAmount;
        private double chipsAmount;

        /// <summary>
        /// Each inner list is one heap of chips, and the outer list is the row of heaps drawn for
        /// the bet.
        /// </summary>
        private List<List<ReplayerChip>> chipHeaps;

        private Positions position;
        private bool isDealer;
        private bool isFolded;
        private bool isActive;
        private bool isCardsVisible;
        private bool isCardsHidden;
        private List<Card> pocketCards;
        /// <summary>
        /// An empty string means no marker; the value is copied from the seat state.
        /// </summary>
        private string colorMarker = "";
        private Point colorMarkerTopLeft;
        /// <summary>
        /// Null means no equity is shown for this seat.
        /// </summary>
        private double? equity = null;

        public bool IsBetAmountToTheLeftOfChips
        {
            get => isBetAmountToTheLeftOfChips;
            set
            {
                isBetAmountToTheLeftOfChips = value;
                RaisePropertyChanged();
            }
        }

        public RectViewModel SeatBounds
        {
            get => seatBounds;
            set
            {
                seatBounds = value;
                RaisePropertyChanged();
            }
        }

        public List<ReplayerCardViewModel> HiddenCards
        {
            get => hiddenCards;
            set
            {
                hiddenCards = value;
                RaisePropertyChanged();
            }
        }

        public List<ReplayerCardViewModel> VisibleCards
        {
            get => visibleCards;
            set
            {
                visibleCards = value;
                RaisePropertyChanged();
            }
        }

        public Point ChipsLeftBottomCorner
        {
            get => chipsLeftBottomCorner;
            set
            {
                chipsLeftBottomCorner = value;
                RaisePropertyChanged();
            }
        }

        public Point DealerChipPoint
        {
            get => dealerChipPoint;
            set
            {
                dealerChipPoint = value;
                RaisePropertyChanged();
            }
        }

        public double ChipWidth
        {
            get => chipWidth;
            set
            {
                chipWidth = value;
                RaisePropertyChanged();
            }
        }

        public double CardWidth
        {
            get => cardWidth;
            set
            {
                cardWidth = value;
                RaisePropertyChanged();
            }
        }

        public double NicknameFontSize
        {
            get => nicknameFontSize;
            set
            {
                nicknameFontSize = value;
                RaisePropertyChanged();
            }
        }

        public double StacksizeFontSize
        {
            get => stacksizeFontSize;
            set
            {
                stacksizeFontSize = value;
                RaisePropertyChanged();
            }
        }

        public double ActionFontSize
        {
            get => actionFontSize;
            set
            {
                actionFontSize = value;
                RaisePropertyChanged();
            }
        }

        public double PositionFontSize
        {
            get => positionFontSize;
            set
            {
                positionFontSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unlike most properties here, this setter raises no change notification, so the view only
        /// sees a value that is already set when it binds.
        /// </summary>
        public string StacksizeForeground
        {
            get => stacksizeForeground;
            set => stacksizeForeground = value;
        }

        public double Stacksize
        {
            get => stacksize;
            set
            {
                // Nearly equal values are still stored, but they raise no notification, so
                // rounding noise does not redraw the stack.
                bool doesChange = !value.IsAlmostEqual(stacksize);
                stacksize = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises no notification, so a new nickname reaches the view only through a later refresh.
        /// </summary>
        public string Nickname
        {
            get => nickname;
            set => nickname = value;
        }

        public double BetAmount
        {
            get => betAmount;
            set
            {
                bool doesChange = !value.IsAlmostEqual(betAmount);
                betAmount = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }

        public double ChipsAmount
        {
            get => chipsAmount;
            set
            {
                bool doesChange = !value.IsAlmostEqual(chipsAmount);
                chipsAmount = value;
                // An unchanged amount keeps the current heaps, which saves rebuilding them on
                // every state step.
                if (!doesChange)
                    return;

                // The amount is split into chips from the profile's chip set, then grouped into at
                // most MaxChipHeapsInBet heaps of at most MaxChipsInHeap chips each; this throws
                // if ReplayerProfile is null.
                ChipHeaps =
                    ChipHelper.GetChipHeaps(ChipHelper.GetChips(value, ReplayerProfile.Chips), ReplayerProfile.MaxChipHeapsInBet, ReplayerProfile.MaxChipsInHeap);
                RaisePropertyChanged();
            }
        }

        public List<List<ReplayerChip>> ChipHeaps
        {
            get => chipHeaps;
            set
            {
                chipHeaps = value;
                RaisePropertyChanged();
            }
        }

        public Positions Position
        {
            get => position;
            set
            {
                bool doesChange = value != position;
                position = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Raises no notification, like Nickname and StacksizeForeground.
        /// </summary>
        public bool IsDealer
        {
            get => isDealer;
            set => isDealer = value;
        }

        public bool IsFolded
        {
            get => isFolded;
            set
            {
                bool doesChange = value != isFolded;
                isFolded = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }

        public bool IsActive
        {
            get => isActive;
            set
            {
                bool doesChange = value != isActive;
                isActive = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }

        public bool IsCardsVisible
        {
            get => isCardsVisible;
            set
            {
                bool doesChange = value != isCardsVisible;
                isCardsVisible = value;
                if (doesChange) RaisePropertyChanged();
            }
        }

        public bool IsCardsHidden
        {
            get => isCardsHidden;
            set
            {
                bool doesChange = value != isCardsHidden;
                isCardsHidden = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }
        public List<Card> PocketCards
        {
            get => pocketCards;
            set
            {
                // Lists are compared by reference, so a new list holding the same cards still
                // raises a notification.
                bool doesChange = value != pocketCards;
                pocketCards = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }
        public string ColorMarker
        {
            get => colorMarker;
            set
            {
                bool doesChange = value != colorMarker;
                colorMarker = value;
                if (doesChange)
                    RaisePropertyChanged();
            }
        }
        public Point ColorMarkerTopLeft
        {
            get => colorMarkerTopLeft;
            set
            {
                colorMarkerTopLeft = value;
                RaisePropertyChanged();
            }
        }
        public double? Equity
        {
            get => equity;
            set
            {
                equity = value;
                RaisePropertyChanged();
            }
        }

        public void SetState(ReplayerSeatState state)
        {
            // The stack is shown in big blinds or in money depending on the replayer setting,
            // rounded to two decimals.
            Stacksize = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? state.StacksizeInBB : state.Stacksize).Rounded(2);
            Nickname = state.Nickname;
            SetBetAmount(state);
            Position = state.Player.Position;
            IsDealer = state.IsDealer;
            IsFolded = state.IsFolded;

            IsActive = state.IsActive;
            IsCardsVisible = state.IsCardsVisible;
            IsCardsHidden = state.IsCardsHidden;
            PocketCards = state.PocketCards?.ListCards;
            SeatNmb = state.SeatNmb;
            ColorMarker = state.ColorMarker;
            Equity = state.EquityPercents;
        }

        /// <summary>
        /// BetAmount follows the display setting, while ChipsAmount always uses the real amount, so
        /// the chip heaps show money even in big-blind mode. Returns the change in the displayed
        /// bet: if the seat shows 1.5 and the state's bet shows as 4, it returns 2.5.
        /// </summary>
        public double SetBetAmount(ReplayerSeatState state)
        {
            double prevAmount = BetAmount;
            BetAmount = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? state.BetAmountInBB : state.BetAmount).Rounded(2);

            ChipsAmount = state.BetAmount.Rounded(2);

            return BetAmount - prevAmount;
        }

        public void AnimateStateSwitchToNext(ReplayerSeatState prevState, ReplayerSeatState curState)
        {
            // In the final hand state only the winning chips are animated, with the rounded won
            // amount, and every other check is skipped.
            if (curState.ParentHandState.IsFinalState)
            {
                ChipsToWinnerAnimated?.Invoke(curState.AmountInWonPot.Rounded(2), 0);
                return;
            }

            // Only a bet that is non-zero and changed animates here; a bet that drops to zero
            // raises no chip event in this direction.
            if (!curState.BetAmount.IsAlmostZero() && !curState.BetAmount.IsAlmostEqual(prevState.BetAmount))
            {
                // A bet that starts from nothing animates fresh chips, and a raise on top of an
                // existing bet animates just the difference.
                if (prevState.BetAmount.IsAlmostZero())
                    ChipsAnimated?.Invoke();
                else
                    ExtraChipsAnimated?.Invoke(curState.BetAmount - prevState.BetAmount, SetBetAmount(prevState));
            }

            // Only a seat that made the latest action shows an action label.
            if (curState.DidActionLast)
                ActionAnimated?.Invoke(curState.LastActionType);

            // Raised on any change in activity, in either direction.
            if (curState.IsActive != prevState.IsActive)
                IsActiveAnimated?.Invoke();

            // Raised only when the seat goes from not folded to folded.
            if (curState.IsFolded && !prevState.IsFolded)
                FoldAnimated?.Invoke();
        }

        /// <summary>
        /// Leaving a final state animates nothing backwards, which mirrors the early return for the
        /// final state when stepping forward.
        /// </summary>
        public void AnimateStateSwitchToPrevious(ReplayerSeatState prevState, ReplayerSeatState curState)
        {
            if (prevState.ParentHandState.IsFinalState)
                return;

            // When prevState is a board-dealing state, curState's non-zero bet is brought back out
            // of the pot, starting from the parent hand's pot point.
            if (prevState.ParentHandState.IsBoardDealingState)
            {
                if (!curState.BetAmount.IsAlmostZero())
                    ChipsToPotBackAnimated?.Invoke(ParentHandViewModel.PotChipsStartPoint);
            }
            else if (!curState.BetAmount.IsAlmostEqual(prevState.BetAmount))
            {
                // A bet that returns to zero first gets its display and chips set to prevState's
                // values, then ChipsBackAnimated runs. Otherwise only the difference is animated
                // back, with 0 as the displayed-bet change.
                if (curState.BetAmount.IsAlmostZero())
                {
                    SetBetAmount(prevState);
                    ChipsBackAnimated?.Invoke();
                }
                else
                    ExtraChipsBackAnimated?.Invoke(curState.BetAmount - prevState.BetAmount, 0);
            }

            // The action label shown comes from prevState, not curState.
            if (prevState.DidActionLast)
                ActionAnimated?.Invoke(prevState.LastActionType);

            // Raised only when prevState is folded and curState is not.
            if (!curState.IsFolded && prevState.IsFolded)
                FoldBackAnimated?.Invoke();

            if (curState.IsActive != prevState.IsActive)
                IsActiveAnimated?.Invoke();
        }

        public void Arrange(Size replayerSize, ReplayerProfile profile, Int32 tableSize)
        {
            // If the profile has no layout for this seat number and table size, nothing is changed
            // and the old geometry stays.
            var seatData = profile.GetSeatData(SeatNmb, tableSize);
            var replayerWidth = replayerSize.Width;
            var replayerHeight = replayerSize.Height;
            if (seatData != null)
            {
                // Seat positions and sizes in the profile are fractions of the replayer size: a
                // seat at X 0.25 in an 800-pixel-wide replayer starts at 200 pixels.
                SeatBounds = new RectViewModel(new Rect(seatData.SeatPosition.X * replayerSize.Width,
                    seatData.SeatPosition.Y * replayerSize.Height,
                    profile.SeatWidth * replayerSize.Width,
                    profile.SeatHeight * replayerSize.Height));

                double heightToWidthRatio = ZenreVex.DataView.CardView.HeightToWidthRatio;
                // Card heights are computed from the width and the card ratio, both scaled by the
                // replayer width. Card shapes therefore keep their proportions when only the
                // height changes: a width fraction of 0.05 at 800 pixels gives 40 pixels wide and
                // 40 times the ratio high.
                HiddenCards = new List<ReplayerCardViewModel>()
                {
                    new ReplayerCardViewModel()
                    {
                        IsHidden = true,
                        Bounds = new Rect(
                            seatData.HiddenHoldemCard1.X * replayerWidth, seatData.HiddenHoldemCard1.Y * replayerHeight,
                            profile.HiddenHoldemCardWidth * replayerWidth, profile.HiddenHoldemCardWidth * heightToWidthRatio * replayerWidth)
                    },
                    new ReplayerCardViewModel()
                    {
                        IsHidden = true,
                        Bounds = new Rect(
                            seatData.HiddenHoldemCard2.X * replayerWidth, seatData.HiddenHoldemCard2.Y * replayerHeight,
                            profile.HiddenHoldemCardWidth * replayerWidth, profile.HiddenHoldemCardWidth * heightToWidthRatio * replayerWidth)
                    },
                };

                // Face-up cards are built only when pocket cards are known. A non-empty list must
                // then hold at least two cards, because index 1 is read.
                VisibleCards = PocketCards != null && PocketCards.Count > 0
                    ? new List<ReplayerCardViewModel>()
                    {
                        new ReplayerCardViewModel()
                        {
                            Bounds = new Rect(
                            seatData.ShownHoldemCard1.X * replayerWidth, seatData.ShownHoldemCard1.Y * replayerHeight,
                            profile.VisibleHoldemCardWidth * replayerWidth, profile.VisibleHoldemCardWidth * heightToWidthRatio * replayerWidth),
                            Card = PocketCards[0]
                        },
                        new ReplayerCardViewModel()
                        {
                            Card = PocketCards[1],
                            Bounds = new Rect(seatData.ShownHoldemCard2.X * replayerWidth, seatData.ShownHoldemCard2.Y * replayerHeight,
                                profile.VisibleHoldemCardWidth * replayerWidth, profile.VisibleHoldemCardWidth * heightToWidthRatio * replayerWidth)
                        }
                    }
                    : null;

                DealerChipPoint = seatData.DealerChipPosition.Scale(replayerWidth, replayerHeight);

                // Fonts scale with width against a 700-pixel base and stay between 11 and the
                // profile size. For a profile size of 14, a width of 500 gives 10, which is raised
                // to 11, and a width of 1000 gives 20, which is capped at 14.
                NicknameFontSize = Math.Min(profile.NicknameFontSize, Math.Max(11, profile.NicknameFontSize * replayerSize.Width / 700));
                StacksizeFontSize = Math.Min(profile.StacksizeFontSize, Math.Max(11, profile.StacksizeFontSize * replayerSize.Width / 700));

                // The action font is 18 at 700 pixels and wider, and shrinks to no less than 14; a
                // width of 600 gives about 15.4.
                ActionFontSize = Math.Min(18, Math.Max(14, 18 * replayerSize.Width / 700));
                // Depends on StacksizeFontSize already being computed above, and is capped at 12.
                PositionFontSize = Math.Min(StacksizeFontSize, 12);
                StacksizeForeground = profile.StacksizeForeground;

                ChipWidth = replayerSize.Width * profile.ChipWidth;
                // The profile's corner point is scaled to pixels, then offset vertically by minus
                // one chip width, so it depends on ChipWidth having been set on the line before.
                ChipsLeftBottomCorner = seatData.ChipsLeftBottomCorner.Scale(replayerWidth, replayerHeight).Shift(0.0, -ChipWidth);

                ColorMarkerTopLeft = seatData.ColorMarkerTopLeft.Scale(replayerWidth, replayerHeight);
            }
        }

        // Chips goes to the Pot center.
        public void RaiseChipsToPotAnimated(Point potCenter)
        {
            ChipsToPotAnimated?.Invoke(potCenter);
        }

        /// <summary>
        /// Lets other code raise the backward extra-chip animation with a real displayed-bet
        /// change, where AnimateStateSwitchToPrevious always passes 0.
        /// </summary>
        public void RaiseExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount)
        {
            ExtraChipsBackAnimated?.Invoke(deltaChipsAmount, deltaBetAmount);
        }

        public override string ToString()
        {
            // Shows the displayed values, so the stack and the bet appear in big blinds when that
            // setting is on.
            return $"{Nickname} ({Stacksize}): {BetAmount}";
        }
    }
}
