using System;
using System.Windows;
using System.Windows.Input;

namespace Common
{
    /// <summary>Behaviours set on small windows (popups) in code.</summary>
    public static class WindowAttachedProperties
    {
        /// <summary>The window closes when clicked with the left button (a click that ends a drag does not count),
        /// when the condition, if any, holds.</summary>
        public static T ToCloseOnLeftClick<T>(this T window, bool enabled = true, Func<bool> condition = null) where T : Window
        {
            return CloseOnClick(window, MouseButton.Left, enabled, condition);
        }

        /// <summary>The window closes when clicked with the right button, when the condition, if any, holds.</summary>
        public static T ToCloseOnRightClick<T>(this T window, bool enabled = true, Func<bool> condition = null) where T : Window
        {
            return CloseOnClick(window, MouseButton.Right, enabled, condition);
        }

        public static readonly DependencyProperty CloseAfterNoteProperty =
            DependencyProperty.RegisterAttached("CloseAfterNote", typeof(bool), typeof(WindowAttachedProperties), new PropertyMetadata(false));

        /// <summary>Whether the window closes once a note has been taken in it.</summary>
        public static bool GetCloseAfterNote(Window window)
        {
            return (bool)window.GetValue(CloseAfterNoteProperty);
        }

        /// <summary>The window closes once a note has been taken in it (the quick note menu closes it).</summary>
        public static T ToCloseAfterNote<T>(this T window) where T : Window
        {
            window.SetValue(CloseAfterNoteProperty, true);
            return window;
        }

        /// <summary>The collection runs once the window (or, for another element, the element) is closed or unloaded,
        /// so that what it held is freed at once.</summary>
        public static T ToForceGCOnClosed<T>(this T element, Action collect) where T : FrameworkElement
        {
            if (element is Window window)
                window.Closed += (s, e) => collect();
            else
                element.Unloaded += (s, e) => collect();
            return element;
        }

        /// <summary>The window's data context, when it is disposable, is disposed once the window is closed.</summary>
        public static T DisposeDataContextOnClosed<T>(this T window) where T : Window
        {
            window.Closed += (s, e) => (window.DataContext as IDisposable)?.Dispose();
            return window;
        }

        private static T CloseOnClick<T>(T window, MouseButton button, bool enabled, Func<bool> condition) where T : Window
        {
            if (!enabled) return window;
            window.MouseUp += (s, e) =>
            {
                if (e.ChangedButton == button && condition?.Invoke() != false)
                    window.Close();
            };
            return window;
        }
    }
}
