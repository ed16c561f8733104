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
