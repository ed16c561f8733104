/*
 * Slides a Popup's child down into view when it opens and up out of view while it fades when it
 * closes. ShowPopupAnimation creates the translate transform, and HidePopupAnimation reuses it.
 * Hit testing on the child is turned off during the slide-in and turned back on when it finishes.
 * The hide animation starts from OnPropertyChanged when IsOpen turns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObteTia
{
    public class MaterialPopup : Popup
    {
        /// <summary>
        /// Created by ShowPopupAnimation and reused by HidePopupAnimation, so the hide animation
        /// needs a show to have run first.
        /// </summary>
        private TranslateTransform _translateTransform;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Child.RenderTransform = _translateTransform;
        }

        /// <summary>
        /// Only IsOpen changing to false starts an animation here, and it starts before the base
        /// class handles the change.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == IsOpenProperty)
            {
                if (!(bool)e.NewValue)
                {
                    HidePopupAnimation();
                }
            }
            base.OnPropertyChanged(e);
        }

        private void ShowPopupAnimation()
        {
            _translateTransform = new TranslateTransform();
            Child.RenderTransform = _translateTransform;
            // For a child 200 pixels tall, Y runs from -200 to 0; Stop then returns Y to its base
            // value of 0, which matches the end, so nothing jumps.
            var slideInAnimation = new DoubleAnimation()
            {
                From = -(Child as FrameworkElement).ActualHeight,
                To = 0,
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                FillBehavior = FillBehavior.Stop
            };
            slideInAnimation.Completed += SlideInAnimationCompleted;
            _translateTransform.BeginAnimation(TranslateTransform.YProperty, slideInAnimation);
            // Turning hit testing off stops clicks reaching the child while it is still moving,
            // until SlideInAnimationCompleted turns it back on.
            Child.IsHitTestVisible = false;
        }

        private void MaterialPopup_Opened(object sender, EventArgs e)
        {
            ShowPopupAnimation();
        }

        private void SlideInAnimationCompleted(object sender, EventArgs e)
        {
            Child.IsHitTestVisible = true;
        }

        private void HidePopupAnimation()
        {
            DoubleAnimation outAnimation;
            // No FillBehavior is set, so the default HoldEnd keeps the child at minus its height
            // until the Completed handler clears the transform.
            outAnimation = new DoubleAnimation()
            {
                From = 0,
                To = -(Child as FrameworkElement).ActualHeight,
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn },
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
            };
            // The fade runs for 150 ms, while the slide runs for only 100 ms.
            Child.AnimateOpacity(150, 1, 0, new ExponentialEase() { EasingMode = EasingMode.EaseIn }, FillBehavior.Stop);
            outAnimation.Completed += HidePopupAnimationCompleted;
            _translateTransform.BeginAnimation(TranslateTransform.YProperty, outAnimation);
        }

        private void HidePopupAnimationCompleted(object sender, EventArgs e)
        {
            // need to Clear RenderTransform
            // cause popUp will move to eventHandler position if don't clear
            if (Child != null)
            {
                Child.RenderTransform = null;
            }
        }
    }
}
