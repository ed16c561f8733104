using System.Windows;

namespace Common
{
    public static class WindowTopMostExtensions
    {
        /// <summary>Keeps the window above the others (or not) and gives it back, to open it in one expression.</summary>
        public static T TopMost<T>(this T window, bool topMost) where T : Window
        {
            window.Topmost = topMost;
            return window;
        }
    }
}
