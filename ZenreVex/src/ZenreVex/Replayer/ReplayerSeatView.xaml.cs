/*
 * Turns seat view-model events into WPF animations for one seat of a hand replayer: chip stacks
 * sliding between the seat, its bet spot and the pot, cards fading on fold, an action label that
 * briefly covers the nickname, and a drop-shadow glow for the active seat. Handlers are attached
 * when the view model changes or the view loads, and removed when it changes again or unloads.
 * Most chip handlers measure an offset from ChipsLeftBottomCorner to a target point and pass it to
 * AnimateTranslate, which drives a new TranslateTransform and an optional fade. Completion
 * callbacks write BetAmount and ChipsAmount back to the view model once the motion ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatView
    {
        /// <summary>
        /// Plain fields with no initializer, so every duration is zero until something outside this
        /// class sets it, and a zero duration makes the animation jump straight to its end value.
        /// ChipsAnimationDurationMs times both the slide and the fade in AnimateTranslate.
        /// </summary>
        public int ChipsAnimationDurationMs;
        public int FoldAnimationDurationMs;
        public int ActionAnimationDurationMs;
        public int IsActiveAnimationDurationMs;
        public int ChipsFromPotAtSdAnimDelayMs;

        /// <summary>
        /// Fixed pause, in milliseconds, during which the action label stays fully shown. It is
        /// used as the BeginTime of the fade-out in OnShowDurationActionAnimationCompleted.
        /// </summary>
        public int LastActionShowDurationMs
        {
            get { return 200; }
        }

        public ReplayerSeatViewModel ViewModel { get; set; }

        /// <summary>
        /// The chip stack that is the bet, and the element that most chip animations move.
        /// </summary>
        public FrameworkElement ChipsView
        {
            get { return ChipsStackPanel; }
        }

        /// <summary>
        /// Handlers are detached from the outgoing model before ViewModel is replaced, so that
        /// model's events stop moving this view. A new value that is not a ReplayerSeatViewModel
        /// leaves ViewModel null and nothing subscribed.
        /// </summary>
        private void OnViewModelChanged(object s, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                UnsubscribeFromViewModel(ViewModel);
            }
            ViewModel = e.NewValue as ReplayerSeatViewModel;
            if (ViewModel != null)
            {
                SubscribeToViewModel(ViewModel);
            }
        }

        /// <summary>
        /// Reattaches after an earlier unload. SubscribeToViewModel detaches first, so a repeated
        /// Loaded does not attach the handlers twice.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SubscribeToViewModel(ViewModel);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            UnsubscribeFromViewModel(ViewModel);
        }

        /// <summary>
        /// Null is ignored. Removing a delegate that was never added does nothing, so removing
        /// before adding leaves each handler attached exactly once, however often this runs.
        /// </summary>
        private void SubscribeToViewModel(ReplayerSeatViewModel viewModel)
        {
            if (viewModel == null) return;
            UnsubscribeFromViewModel(viewModel);
            viewModel.ChipsAnimated += OnChipsAnimated;
            viewModel.ChipsBackAnimated += OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated += OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated += OnExtraChipsBackAnimated;
            viewModel.ChipsToPotAnimated += OnChipsToPotAnimated;
            viewModel.ChipsToPotBackAnimated += OnChipsToPotBackAnimated;
            viewModel.ActionAnimated += OnActionAnimated;
            viewModel.FoldAnimated += OnFoldAnimated;
            viewModel.FoldBackAnimated += OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated += OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated += OnIsActiveAnimated;
        }

        private void UnsubscribeFromViewModel(ReplayerSeatViewModel viewModel)
        {
            if (viewModel == null) return;
            viewModel.ChipsAnimated -= OnChipsAnimated;
            viewModel.ChipsToPotAnimated -= OnChipsToPotAnimated;
            viewModel.ChipsBackAnimated -= OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated -= OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated -= OnExtraChipsBackAnimated;
            viewModel.ChipsToPotBackAnimated -= OnChipsToPotBackAnimated;
            viewModel.ActionAnimated -= OnActionAnimated;
            viewModel.FoldAnimated -= OnFoldAnimated;
            viewModel.FoldBackAnimated -= OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated -= OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated -= OnIsActiveAnimated;
        }

        /// <summary>
        /// The offset points from the bet spot to the seat centre. With the centre at (300,200) and
        /// the corner at (250,150) the stack starts shifted by (50,50), over the seat, then eases
        /// to (0,0) at its own spot while fading in to 1.
        /// </summary>
        public void OnChipsAnimated()
        {
            double deltaX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double deltaY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ChipsView, deltaX, deltaY, 0, 0, EasingMode.EaseOut, EasingMode.EaseInOut, 1, null, true);
        }

        /// <summary>
        /// Reverse of OnChipsAnimated: the stack slides from its spot into the seat while fading to
        /// 0. SetBetAmountToZero then clears both amounts once the X slide completes.
        /// </summary>
        public void OnChipsBackAnimated()
        {
            double deltaX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double deltaY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ChipsView, 0, 0, deltaX, deltaY, EasingMode.EaseIn, EasingMode.EaseIn, 0, SetBetAmountToZero);
        }

        public void OnExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount)
        {
            // Builds a stack for the absolute change, rounded to two decimals, and forces full
            // opacity so it is seen leaving the bet spot for the seat while it fades out.
            ExtraChips.Content = CreateChipsView(Math.Abs(deltaChipsAmount.Rounded(2)));
            ExtraChips.Opacity = 1;
            double deltaX = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double deltaY = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ExtraChips, 0, 0, deltaX, deltaY, EasingMode.EaseIn, EasingMode.EaseIn, 0, null);
        }

        /// <summary>
        /// The extra stack flies from the seat to the bet spot. Only when the slide ends are the
        /// absolute deltas added, so a delta of -2.5 still raises BetAmount by 2.5.
        /// </summary>
        public void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount)
        {
            ExtraChips.Content = CreateChipsView(deltaChipsAmount.Rounded(2));
            double x = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double y = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ExtraChips, x, y, 0, 0, EasingMode.EaseOut, EasingMode.EaseIn, 1,
            () => 
            {
                var vm = ViewModel;
                if (vm != null)
                {
                    vm.BetAmount += Math.Abs(deltaBetAmount.Rounded(2));
                    vm.ChipsAmount += Math.Abs(deltaChipsAmount);
                }
                // Sets the base opacity to 0. Because keepOpacity is false, the fade-in to 1 does
                // not hold its end value, so the element falls back to this hidden base.
                if (ExtraChips != null)
                {
                    ExtraChips.Opacity = 0;
                }
            }, false);
        }

        /// <summary>
        /// The offset is the pot centre relative to the bet spot. The slide and the fade both use
        /// FillBehavior.Stop, so when they end the stack returns to its untransformed place and
        /// base opacity, and SetBetAmountToZero has already emptied the amounts.
        /// </summary>
        public void OnChipsToPotAnimated(Point potCenter)
        {
            var vm = ViewModel;
            if (vm == null)
                return;

            double potCenterX = potCenter.X - vm.ChipsLeftBottomCorner.X;
            double potCenterY = potCenter.Y - vm.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ChipsView, 0, 0, potCenterX, potCenterY, 
                EasingMode.EaseInOut, EasingMode.EaseInOut, 0, SetBetAmountToZero, false, 0, FillBehavior.Stop);
        }

        public void OnChipsToPotBackAnimated(Point potCenterPoint)
        {
            // The base opacity is set to 0 first, so the stack starts invisible at the pot. It
            // fades in to 1 and holds there while sliding back to its spot.
            ChipsView.Opacity = 0;
            double deltaX = -ViewModel.ChipsLeftBottomCorner.X + potCenterPoint.X;
            double deltaY = -ViewModel.ChipsLeftBottomCorner.Y + potCenterPoint.Y;
            AnimateTranslate(ChipsView, deltaX, deltaY, 0, 0, 
                EasingMode.EaseInOut, EasingMode.EaseInOut, 1, null);
        }

        public void OnIsActiveAnimated()
        {
            // Neither animation sets From, and a new BeginAnimation replaces the one already
            // running on that property. Toggling quickly therefore moves on smoothly from the
            // current blur and depth, towards 15 and 5 when active and towards 0 otherwise.
            if (ViewModel.IsActive)
            {
                DropShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty,
                    new DoubleAnimation(15, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
                DropShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty,
                    new DoubleAnimation(5, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
                return;
            }

            DropShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty,
                new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
            DropShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty,
                new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
        }

        public void OnChipsToWinnerAnimated(double wonchips, double wonamount)
        {
            // The stack starts at the hand's pot start point and eases to the bet spot. Passing -1
            // as opacityTo skips the fade, so the stack keeps whatever opacity it already has.
            var potPoint = ViewModel.ParentHandViewModel.PotChipsStartPoint;
            double deltaX = potPoint.X - ViewModel.ChipsLeftBottomCorner.X;
            double deltaY = potPoint.Y - ViewModel.ChipsLeftBottomCorner.Y;

            AnimateTranslate(ChipsView, deltaX, deltaY, 0, 0, 
                EasingMode.EaseInOut, EasingMode.EaseInOut, -1, null);
        }

        public void OnFoldBackAnimated()
        {
            if (ViewModel == null)
                return;

            // Each card group reappears by fading from 0 to 1. Hidden cards need a non-empty list,
            // while visible cards only need a non-null list.
            if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0)
            {
                HiddenCards.Opacity = 0;
                HiddenCards.AnimateOpacity(1, FoldAnimationDurationMs);
            }
            if (ViewModel.VisibleCards != null)
            {
                VisibleCards.Opacity = 0;
                VisibleCards.AnimateOpacity(1, FoldAnimationDurationMs);
            }
        }

        public void OnFoldAnimated()
        {
            if (ViewModel == null)
                return;

            // The view-model flag is set to true for the whole fade and cleared in the completion
            // callback. The fade uses FillBehavior.Stop, so once it ends the element's opacity
            // reverts to its base value instead of staying at 0.
            if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0)
            {
                ViewModel.IsCardsHidden = true;
                HiddenCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop, () => ViewModel.IsCardsHidden = false);
            }
            if (ViewModel.VisibleCards != null && ViewModel.VisibleCards.Count > 0)
            {
                ViewModel.IsCardsVisible = true;
                VisibleCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop, () => ViewModel.IsCardsVisible = false);
            }
        }

        /// <summary>
        /// The nickname is hidden at once and the upper-cased abbreviation fades in. Completion
        /// starts the hold and fade-out, and the nickname is restored only after that.
        /// </summary>
        public void OnActionAnimated(ActionTypes actionType)
        {
            NicknameTextBlock.Opacity = 0;
            ActionTextBlock.Text = actionType.ToLongAbbr().ToUpper();
            var showDurationAnim = new DoubleAnimation
            {
                To = 1,
                Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs)
            };
            showDurationAnim.Completed += OnShowDurationActionAnimationCompleted;
            ActionTextBlock.BeginAnimation(OpacityProperty, showDurationAnim);
        }

        /// <summary>
        /// If the view model or its parent hand is gone, no fade-out starts, and the label stays
        /// shown with the nickname hidden.
        /// </summary>
        private void OnShowDurationActionAnimationCompleted(object o, EventArgs eventArgs)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
                return;

            var seatHandViewModel = viewModel.ParentHandViewModel;
            if (seatHandViewModel == null)
                return;

            var actionAnimation = new DoubleAnimation
            {
                To = 0, 
                Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs), 
                BeginTime = TimeSpan.FromMilliseconds(LastActionShowDurationMs),
            };
            actionAnimation.Completed += OnActionAnimationCompleted;
            ActionTextBlock.BeginAnimation(OpacityProperty, actionAnimation);
        }

        private void OnActionAnimationCompleted(object o, EventArgs eventArgs)
        {
            // Checks the label's actual opacity instead of assuming the fade finished, so the
            // nickname returns only when the label is effectively invisible.
            if (ActionTextBlock.Opacity.IsAlmostZero())
                NicknameTextBlock.Opacity = 1;
        }

        /// <summary>
        /// A fresh TranslateTransform at (fromX, fromY) becomes the base value the To-only
        /// animations start from, so earlier transforms on the view never affect the start point. X
        /// and Y share the duration and delay, so onCompleted is hooked to X alone and still fires
        /// when the motion ends. fillBehavior governs only the slide, and keepOpacity governs the
        /// fade.
        /// </summary>
        public void AnimateTranslate(FrameworkElement view, double fromX, double fromY, double toX, double toY,
            EasingMode easeX, EasingMode easeY, double opacityTo, Action onCompleted, 
            bool keepOpacity = true, int delayMs = 0, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            view.RenderTransform = new TranslateTransform(fromX, fromY);
            var setXAnimation = new DoubleAnimation
            {
                To = toX,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase {EasingMode = easeX},
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior,
            };
            var setYAnimation = new DoubleAnimation
            {
                To = toY,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase {EasingMode = easeY},
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior,
            };
            if (onCompleted != null)
            {
                setXAnimation.Completed += (s, e) => onCompleted();
            }

            view.RenderTransform.BeginAnimation(TranslateTransform.XProperty, setXAnimation);
            view.RenderTransform.BeginAnimation(TranslateTransform.YProperty, setYAnimation);
            // A negative opacityTo skips fading. A target of 0 eases in and any other target eases
            // out.
            if(opacityTo >= 0)
                view.AnimateOpacity(opacityTo, ChipsAnimationDurationMs, 
                    new ExponentialEase{EasingMode = opacityTo.IsAlmostZero() ? EasingMode.EaseIn : EasingMode.EaseOut}, 
                    keepOpacity ? FillBehavior.HoldEnd : FillBehavior.Stop,
                    delayMs: delayMs);
        }

        /// <summary>
        /// Converts the amount into chips from the profile's chip set with ChipHelper.GetChips,
        /// then groups them with GetChipHeaps using the profile's heap limits. The view model's
        /// chip width is applied to the result.
        /// </summary>
        public ChipsView CreateChipsView(double chipsAmount)
        {
            return new ChipsView
            {
                ChipWidth = ViewModel.ChipWidth,
                Chips = ChipHelper.GetChipHeaps(
                    ChipHelper.GetChips(chipsAmount, ViewModel.ReplayerProfile.Chips),
                    ViewModel.ReplayerProfile.MaxChipHeapsInBet,
                    ViewModel.ReplayerProfile.MaxChipsInHeap)
            };
        }

        /// <summary>
        /// Passed as the completion callback after chips leave the bet spot, for the seat or the
        /// pot, and it clears both the bet and chip amounts.
        /// </summary>
        public void SetBetAmountToZero()
        {
            ViewModel.BetAmount = 0;
            ViewModel.ChipsAmount = 0;
        }
    }
}
