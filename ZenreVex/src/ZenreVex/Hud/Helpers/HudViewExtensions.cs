using System;
using System.Windows;
using System.Windows.Threading;

namespace ZenreVex.Hud.Helpers
{
    public static class HudViewExtensions
    {
        /// <summary>The element goes (collapsed) the milliseconds given after it was loaded: the last showdown's cards and equities.</summary>
        public static T HideAfterLoaded<T>(this T element, int milliseconds) where T : FrameworkElement
        {
            // Each Loaded event starts its own timer, so an element that loads again is hidden
            // again after the same delay.
            element.Loaded += (sender, args) =>
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
                timer.Tick += (s, e) =>
                {
                    // Stopped on the first tick, so each timer collapses the element once.
                    timer.Stop();
                    element.Visibility = Visibility.Collapsed;
                };
                timer.Start();
            };
            return element;
        }
    }
}
