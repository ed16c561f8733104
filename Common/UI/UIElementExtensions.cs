using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common
{
    public static class UIElementExtensions
    {
        /// <summary>Animates the element's opacity to <paramref name="opacityTo"/>; with FillBehavior.Stop the animated
        /// value is dropped at the end, and onCompleted runs when the animation ends.</summary>
        public static AnimationTimeline AnimateOpacity(this UIElement element, double opacityTo, int durationMs, IEasingFunction easing = null,
            FillBehavior fillBehavior = FillBehavior.HoldEnd, Action onCompleted = null, int delayMs = 0)
        {
            var animation = new DoubleAnimation
            {
                To = opacityTo,
                Duration = TimeSpan.FromMilliseconds(durationMs),
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                EasingFunction = easing,
                FillBehavior = fillBehavior
            };
            return Begin(element, animation, onCompleted);
        }

        /// <summary>Animates the element's opacity from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public static AnimationTimeline AnimateOpacity(this UIElement element, int durationMs, double from, double to, IEasingFunction easing,
            FillBehavior fillBehavior)
        {
            var animation = new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs))
            {
                EasingFunction = easing,
                FillBehavior = fillBehavior
            };
            return Begin(element, animation, null);
        }

        private static AnimationTimeline Begin(UIElement element, DoubleAnimation animation, Action onCompleted)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();
            element.BeginAnimation(UIElement.OpacityProperty, animation);
            return animation;
        }

        /// <summary>The nearest ancestor of type T (through the visual tree, else the logical tree); null when there is none.</summary>
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            return (T)element.FindParent(x => x is T);
        }

        /// <summary>The nearest ancestor that matches (through the visual tree, else the logical tree); null when none does.</summary>
        public static DependencyObject FindParent(this DependencyObject element, Func<DependencyObject, bool> match)
        {
            for (var current = FrameworkElementExtensions.GetParent(element); current != null; current = FrameworkElementExtensions.GetParent(current))
            {
                if (match(current)) return current;
            }
            return null;
        }

        /// <summary>Whether a logical ancestor of <paramref name="element"/> below <paramref name="until"/> matches the condition.</summary>
        public static bool ContainsLogicalParentUntil(UIElement element, UIElement until, Func<DependencyObject, bool> condition)
        {
            return ContainsParentUntil(element, until, condition, LogicalTreeHelper.GetParent);
        }

        /// <summary>Whether a visual ancestor of <paramref name="element"/> below <paramref name="until"/> matches the condition.</summary>
        public static bool ContainsParentUntil(UIElement element, UIElement until, Func<DependencyObject, bool> condition)
        {
            return ContainsParentUntil(element, until, condition,
                d => d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d));
        }

        private static bool ContainsParentUntil(DependencyObject element, DependencyObject until, Func<DependencyObject, bool> condition,
            Func<DependencyObject, DependencyObject> getParent)
        {
            if (element == null || condition == null) return false;
            for (var current = getParent(element); current != null && !ReferenceEquals(current, until); current = getParent(current))
            {
                if (condition(current)) return true;
            }
            return false;
        }
    }
}
