/*
 * Keeps at most one marked-hands window open from here: a window of that type already open is
 * restored from minimized and brought to front; otherwise a new one gets a fresh view model and is
 * shown centred on the mouse.
 */
using System.Windows;
using Common;

namespace ZenreVex.MarkedHands
{
    public class MarkedHandsService
    {
        public static void OpenMarkedHandsWindow()
        {
            Window markedHandsWindow = AppWindowsHelper.FindWindow(x => x.GetType() == typeof(MarkedHandsWindow));
            if (markedHandsWindow != null)
            {
                // Activate alone does not restore a minimized window, so the state is reset first.
                if (markedHandsWindow.WindowState == WindowState.Minimized) markedHandsWindow.WindowState = WindowState.Normal;
                markedHandsWindow.Activate();
            }
            else
            {
                new MarkedHandsWindow {DataContext = new MarkedHandsWindowViewModel()}.SetOpenInCenterMouse().Show();
            }
        }
    }
}
