/*
 * Converts the mouse position, measured relative to the main window, into screen coordinates; this
 * needs Application.Current and a MainWindow that is connected for display.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class MouseHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Point GetMousePositionOnScreen()
        {
            var relativePosition = Mouse.GetPosition(Application.Current.MainWindow);
            var mousePositionOnScreen = Application.Current.MainWindow.PointToScreen(relativePosition);

            return mousePositionOnScreen;
        }
    }
}
