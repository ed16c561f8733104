/*
 * Plays an opening animation for a popup of add buttons and resets it when the popup closes. On
 * open, the root grid starts half-width and pushed down, widens to full width, then slides up into
 * place. After that, each button slides in from the left and fades in with a staggered delay,
 * while the close button and caption fade in. The dialogAddingStarted flag makes AddButton_Click
 * ignore clicks while this sequence runs. Each stage checks Popup.IsOpen, so closing mid-way stops
 * the chain and clears the flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for StatPageStartingDialogView.xaml
    /// </summary>
    public partial class StatPageStartingDialogView
    {
        /// <summary>
        /// Length in milliseconds of each button's slide and fade in AnimateY.
        /// </summary>
        private const int ButtonAnimationDuration = 150;
        private const int ButtonDelayStep = 100;

        public CreateTableCommandParameter CreateTableCommandParameter { get; set; }

        /// <summary>
        /// True from the start of Popup_Opened until the last button's fade completes or the
        /// sequence stops because the popup closed.
        /// </summary>
        private bool dialogAddingStarted;

        public StatPageStartingDialogView()
        {
            InitializeComponent();
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Leaves every element invisible, so the next opening fades them in from zero.
            OpacitySet(0);
        }

        /// <summary>
        /// Called with 0 both on close and at the start of opening, so each animated element's base
        /// opacity is zero before its fade runs.
        /// </summary>
        private void OpacitySet(int opacity)
        {
            ButtonAddTable.Opacity = opacity;
            ButtonAddHands.Opacity = opacity;
            ButtonAddTabs.Opacity = opacity;
            ButtonAddPreflopDiagram.Opacity = opacity;
            ButtonAddHands.Opacity = opacity;
            ButtonAddNotes.Opacity = opacity;
            CreateTextBlock.Opacity = opacity;
            CloseButton.Opacity = opacity;
            Popup.Opacity = opacity;
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            // Starts the grid 20 px short of its full height lower down, so animating Y to 0
            // slides it up. For example, a height of 200 starts 180 px down.
            var tMove = new TranslateTransform(0, RootBorder.ActualHeight - 20);

            var transform = new TransformGroup();
            transform.Children.Add(tMove);

            // Half width, centred horizontally, so animating ScaleX to 1 widens the grid outward
            // from its middle.
            var scale = new ScaleTransform(0.5, 1) {CenterX = RootGrid.ActualWidth / 2};
            transform.Children.Add(scale);
            RootGrid.RenderTransform = transform;

            var animation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(75))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };

            // Clearing the flag on every path that stops the chain matters; without it,
            // AddButton_Click would stay blocked.
            animation.Completed += delegate {
                if (Popup.IsOpen) {
                    var tMoveAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(150)) {
                        EasingFunction = new ExponentialEase() {EasingMode = EasingMode.EaseInOut}
                    };

                    tMoveAnimation.Completed += delegate {
                        if (!Popup.IsOpen) {
                            dialogAddingStarted = false;
                            return;
                        }

                        // Delays are 100 ms apart, counted from the end of the slide-up. The notes
                        // button starts last at 475 ms and ends at 625 ms, so only its completion
                        // clears the flag.
                        AnimateY(ButtonAddTable, ButtonAnimationDuration, 75);
                        AnimateY(ButtonAddTabs, ButtonAnimationDuration, 175);
                        AnimateY(ButtonAddPreflopDiagram, ButtonAnimationDuration, 275);
                        AnimateY(ButtonAddHands, ButtonAnimationDuration, 375);
                        AnimateY(ButtonAddNotes, ButtonAnimationDuration, 475)
                            .Completed += delegate { dialogAddingStarted = false; };
                        // The fade uses FillBehavior.Stop, so the completion handler sets the
                        // lasting opacity: 1 if the popup is still open, 0 if it has closed
                        // meanwhile.
                        CloseButton.AnimateOpacity(
                            1,
                            75,
                            new ExponentialEase() {EasingMode = EasingMode.EaseOut},
                            FillBehavior.Stop,
                            delegate { CloseButton.Opacity = Popup.IsOpen ? 1 : 0; },
                            0);
                        CreateTextBlock.AnimateOpacity(
                            1,
                            75,
                            new ExponentialEase() {EasingMode = EasingMode.EaseOut},
                            FillBehavior.Stop,
                            delegate { CreateTextBlock.Opacity = Popup.IsOpen ? 1 : 0; },
                            0);
                    };

                    tMove.BeginAnimation(
                        TranslateTransform.YProperty,
                        tMoveAnimation);
                }
                else {
                    dialogAddingStarted = false;
                }
            };

            // The flag is raised and children hidden before animating; the popup itself is set
            // back to 1 so its children can show as they fade in.
            dialogAddingStarted = true;
            OpacitySet(0);
            Popup.Opacity = 1;

            scale.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
        }

        /// <summary>
        /// Gives the element a fresh TranslateTransform, slides its X from -60 to 0 and fades
        /// opacity from 0 to 1, both after the delay. Returns the opacity animation so the caller
        /// can hook its completion.
        /// </summary>
        private DoubleAnimation AnimateY(UIElement el, int duration, int delayMilliseconds) {
            var opacityTransformer = new TranslateTransform();
            el.RenderTransform = opacityTransformer;

            var tMoveAnimation = new DoubleAnimation(
                -60,
                0,
                TimeSpan.FromMilliseconds(duration)) {
                    BeginTime = TimeSpan.FromMilliseconds(delayMilliseconds),
                    EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseOut}
            };

            opacityTransformer
                .BeginAnimation(
                    TranslateTransform.XProperty,
                    tMoveAnimation);

            var opacityAnimation = new DoubleAnimation(
                0,
                1,
                TimeSpan.FromMilliseconds(duration),
                FillBehavior.Stop);

            // With FillBehavior.Stop the animated value is released on completion. Without this
            // handler the element would drop back to the 0 that OpacitySet gave it.
            opacityAnimation.Completed += delegate {
                el.Opacity = Popup.IsOpen ? 1 : 0;
            };

            opacityAnimation.BeginTime = TimeSpan.FromMilliseconds(delayMilliseconds);
            tMoveAnimation.EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseOut};
            el.BeginAnimation(
                UIElement.OpacityProperty,
                opacityAnimation);

            return opacityAnimation;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (dialogAddingStarted)
                return;

            // Opening raises Popup_Opened, which runs the animation; closing raises Popup_Closed,
            // which hides everything.
            Popup.IsOpen = !Popup.IsOpen;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) {
            Popup.IsOpen = false;
        }

        private void CloseButton_Click_1(object sender, RoutedEventArgs e) {
            Popup.IsOpen = false;
        }
    }
}
