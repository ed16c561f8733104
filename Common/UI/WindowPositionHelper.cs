using System;
using System.Windows;
using System.Windows.Media;

namespace Common
{
    /// <summary>
    /// Places windows when they open: near the mouse or centred on it, kept inside the working area of the monitor
    /// under the mouse (or under the window).
    /// </summary>
    public static class WindowPositionHelper
    {
        public static readonly DependencyProperty OpenNearMouseToFitMonitorProperty = DependencyProperty.RegisterAttached(
            "OpenNearMouseToFitMonitor", typeof(bool), typeof(WindowPositionHelper), new PropertyMetadata(false, OnOpenNearMouseChanged));

        public static readonly DependencyProperty AdjustPositionToFitMonitorProperty = DependencyProperty.RegisterAttached(
            "AdjustPositionToFitMonitor", typeof(bool), typeof(WindowPositionHelper), new PropertyMetadata(false, OnAdjustPositionChanged));

        public static void SetOpenNearMouseToFitMonitor(Window window, bool value = true) => window.SetValue(OpenNearMouseToFitMonitorProperty, value);

        public static bool GetOpenNearMouseToFitMonitor(Window window) => (bool)window.GetValue(OpenNearMouseToFitMonitorProperty);

        public static void SetAdjustPositionToFitMonitor(Window window, bool value) => window.SetValue(AdjustPositionToFitMonitorProperty, value);

        public static bool GetAdjustPositionToFitMonitor(Window window) => (bool)window.GetValue(AdjustPositionToFitMonitorProperty);

        /// <summary>Opens the window with its top left corner at the mouse (shifted by dx, dy), inside the monitor.</summary>
        public static T SetToOpenNearMouseToFitMonitor<T>(this T window, double dx = 0, double dy = 0) where T : Window
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Loaded += (s, e) =>
            {
                var mouse = GetMousePosition(window);
                Place(window, mouse.X + dx, mouse.Y + dy);
            };
            return window;
        }

        /// <summary>Opens the window centred on the mouse, inside the monitor.</summary>
        public static T SetOpenInCenterMouse<T>(this T window) where T : Window
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Loaded += (s, e) => MoveCenterToMouse(window);
            return window;
        }

        /// <summary>Moves the window, once it is shown, so that it lies inside the working area of its monitor.</summary>
        public static T AdjustPositionToFitMonitor<T>(this T window) where T : Window
        {
            window.Loaded += (s, e) => Place(window, window.Left, window.Top);
            return window;
        }

        /// <summary>Moves the window's centre to the mouse, inside the monitor.</summary>
        public static void MoveCenterToMouse(Window window)
        {
            var mouse = GetMousePosition(window);
            Place(window, mouse.X - window.ActualWidth / 2, mouse.Y - window.ActualHeight / 2);
        }

        private static void OnOpenNearMouseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window && (bool)e.NewValue)
                window.SetToOpenNearMouseToFitMonitor();
        }

        private static void OnAdjustPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window && (bool)e.NewValue)
                window.AdjustPositionToFitMonitor();
        }

        /// <summary>Puts the window at (left, top), moved as little as needed to lie inside the working area of the monitor there.</summary>
        private static void Place(Window window, double left, double top)
        {
            var area = GetWorkingArea(window, new Point(left, top));
            var width = window.ActualWidth > 0 ? window.ActualWidth : window.Width;
            var height = window.ActualHeight > 0 ? window.ActualHeight : window.Height;
            window.Left = Fit(left, width, area.Left, area.Right);
            window.Top = Fit(top, height, area.Top, area.Bottom);
        }

        private static double Fit(double start, double size, double min, double max)
        {
            if (double.IsNaN(size)) size = 0;
            if (start + size > max) start = max - size;
            return Math.Max(min, start);
        }

        private static Point GetMousePosition(Window window)
        {
            return WorkingAreaProvider.GetMousePosition(window);
        }

        private static Rect GetWorkingArea(Window window, Point at)
        {
            return WorkingAreaProvider.GetWorkingArea(window, at);
        }
    }
}
