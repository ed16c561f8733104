using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace ZenreVex.Common
{
    public static partial class AnimationExtensions
    {
        /// <summary>
        /// Runs the animation on the element's property; onCompleted runs when it ends
        /// </summary>
        public static void Animate(UIElement el, DependencyProperty property, AnimationTimeline animation, Action onCompleted = null)
        {
            // The handler is added to this timeline instance. Passing the same instance again adds
            // a second handler.
            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();
            el.BeginAnimation(property, animation);
        }

        /// <summary>
        /// Animates a double property from one value to another
        /// </summary>
        public static AnimationTimeline AnimateDouble(this UIElement el, DependencyProperty property, double from, double to, int durationMs,
            Action onCompleted = null, IEasingFunction easing = null, FillBehavior fillBehavior = FillBehavior.HoldEnd, int delayMs = 0)
        {
            // BeginTime delays the start. With durationMs 300 and delayMs 100, the value reaches
            // to 400 ms after the call.
            var animation = new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs))
            {
                EasingFunction = easing,
                FillBehavior = fillBehavior,
                BeginTime = TimeSpan.FromMilliseconds(delayMs)
            };
            Animate(el, property, animation, onCompleted);
            return animation;
        }
    }
}
