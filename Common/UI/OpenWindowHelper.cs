using System;
using System.Windows;

namespace Common
{
    public static class OpenWindowHelper
    {
        /// <summary>Brings the open window of type T to the front (restored if minimized); when none is open, makes one
        /// and shows it.</summary>
        public static T OpenWindowOrActivate<T>(Func<T> create) where T : Window
        {
            var window = AppWindowsHelper.FindWindow(x => x is T) as T;
            if (window == null)
            {
                window = create();
                window.Show();
                return window;
            }

            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
            return window;
        }
    }
}
