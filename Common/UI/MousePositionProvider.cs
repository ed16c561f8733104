using System.Windows;

namespace Common
{
    public static class MousePositionProvider
    {
        /// <summary>The mouse position on the screen, in the WPF units of the main window's screen.</summary>
        public static Point GetMousePositionOnScreen()
        {
            return WorkingAreaProvider.GetMousePosition(Application.Current?.MainWindow);
        }
    }
}
