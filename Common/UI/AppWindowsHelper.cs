/*
 * Finds the application's open windows by a predicate and closes the ones that match. When no WPF
 * Application is running, the search gives an empty sequence. CloseWindows works on the list taken
 * by FindWindows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Common
{
    /// <summary>The application's open windows.</summary>
    public static class AppWindowsHelper
    {
        public static IEnumerable<Window> FindWindows(Func<Window, bool> match)
        {
            var application = Application.Current;
            if (application == null) return Enumerable.Empty<Window>();
            // ToList copies the matches first, so CloseWindows can close windows while it loops
            // without changing the sequence it walks.
            return Enumerable.OfType<Window>(application.Windows).Where(match).ToList();
        }

        /// <summary>The first open window that matches; null when there is none.</summary>
        public static Window FindWindow(Func<Window, bool> match)
        {
            return FindWindows(match).FirstOrDefault();
        }

        public static void CloseWindows(Func<Window, bool> match)
        {
            foreach (var window in FindWindows(match))
                window.Close();
        }

        public static void CloseWindowsOfType<T>() where T : Window
        {
            CloseWindows(x => x is T);
        }
    }
}
