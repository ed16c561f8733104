/*
 * Provides WPF animation helpers: one fades a Control's or Border's solid background to a new
 * color, and the other slides an element between two offsets with exponential easing and can also
 * fade its opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.Common
{
    public static partial class AnimationExtensions
    {
        public static void AnimateBackground(this UIElement el, Brush to, int durationMs = 300)
        {
            // No From is set, so the fade starts at the brush's current color.
            var colorAnimation = new ColorAnimation
            {
                To = to.ConvertToColor(),
                Duration = TimeSpan.FromMilliseconds(durationMs)
            };

            // The background must already be a SolidColorBrush, or the cast throws. Copying it
            // into a fresh brush lets the animation run even if the old brush was frozen or
            // shared. Other element types are left unchanged.
            if (el is Control)
            {
                ((Control) el).Background = new SolidColorBrush(((SolidColorBrush) ((Control) el).Background).Color);
                ((Control) el).Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
            }
            else if (el is Border)
            {
                ((Border) el).Background = new SolidColorBrush(((SolidColorBrush) ((Border) el).Background).Color);
                ((Border) el).Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
            }
        }
        public static void AnimateTranslate(this UIElement view, double fromX, double fromY,
            double toX, double toY,
            EasingMode easeX, EasingMode easeY, double opacityTo, Action onCompleted,
            int durationMs = 200, bool keepOpacity = true, int delayMs = 0, int opacityAnimDelay = 0)
        {
            var translateXform = new TranslateTransform(fromX, fromY);

            // This replaces any existing RenderTransform, so an earlier transform on the element
            // is lost.
            view.RenderTransform = translateXform;

            var animX = new DoubleAnimation
            {
                To = toX,
                Duration = TimeSpan.FromMilliseconds(durationMs),
                EasingFunction = new ExponentialEase
                {
                    EasingMode = easeX
                },
                BeginTime = TimeSpan.FromMilliseconds(delayMs)
            };

            var animY = new DoubleAnimation
            {
                To = toY,
                Duration = TimeSpan.FromMilliseconds(durationMs),
                EasingFunction = new ExponentialEase
                {
                    EasingMode = easeY
                },
                BeginTime = TimeSpan.FromMilliseconds(delayMs)
            };

            // A negative opacityTo means no opacity animation, and only then does the X slide
            // carry the callback.
            if (onCompleted != null && opacityTo < 0)
            {
                animX.Completed += (s, e) => onCompleted();
            }

            translateXform.BeginAnimation(TranslateTransform.XProperty, animX);
            translateXform.BeginAnimation(TranslateTransform.YProperty, animY);

            // The fade starts after delayMs plus opacityAnimDelay, for example 100 + 50 = 150 ms.
            // A target near zero eases in and others ease out, and a false keepOpacity lets
            // opacity return to its base value afterwards.
            if (opacityTo >= 0)
                view.AnimateOpacity(opacityTo, durationMs, new ExponentialEase
                {
                    EasingMode = opacityTo.IsAlmostZero(1e-05) ? EasingMode.EaseIn : EasingMode.EaseOut,
                }, keepOpacity ? FillBehavior.HoldEnd : FillBehavior.Stop, onCompleted,
                    delayMs + opacityAnimDelay);
        }
    }
}
