/*
 * Places windows near the mouse while keeping them inside the working area of the monitor under
 * the mouse. GetStartingPointBounds gives the rectangle of allowed top-left corners, and the start
 * point is the point in it nearest to the mouse, optionally offset by dx and dy. The SetOpen
 * extensions wait for the Loaded event, where ActualWidth and ActualHeight are laid out, and
 * return the window for chaining.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public static class WindowsPositionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetStartingPointBounds(double wndWidth, double wndHeight, Rect workingArea)
        {
            // The allowed area shrinks by the window size, with at least 1 kept on each axis. A
            // 1920-wide area at X 0 with an 800-wide window allows left edges from 0 to 1920,
            // since 0 + 1120 ends there. A window wider than the area gets a 1-wide band at the
            // area's left.
            return new Rect(
                workingArea.X,
                workingArea.Y,
                Math.Max(1, workingArea.Width - wndWidth),
                Math.Max(1, workingArea.Height - wndHeight));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point GetStartPointToFitScreen(double wndWidth, double wndHeight)
        {
            var monitorArea = WorkingAreaProvider.GetMonitorAreaUnderMouse();
            var mousePosition = MousePositionProvider.GetMousePositionOnScreen();

            var startPointBounds = GetStartingPointBounds(wndWidth, wndHeight, monitorArea);
            // The top-left corner is taken as close to the mouse as the bounds allow.
            var point = startPointBounds.GetNearestPointTo(mousePosition);

            return point;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window SetOpenToFitWorkingArea(this Window wnd)
        {
            wnd.Loaded += (s, e) =>
            {
                var point = GetStartPointToFitScreen(wnd.ActualWidth, wnd.ActualHeight);
                wnd.Left = point.X;
                wnd.Top = point.Y;
            };

            return wnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window SetOpenToFitWorkingArea(this Window wnd, double dx, double dy)
        {
            wnd.Loaded += (s, e) =>
            {
                Rect monitorArea = WorkingAreaProvider.GetMonitorAreaUnderMouse();

                while (true)
                {
                    var mousePosition = MousePositionProvider.GetMousePositionOnScreen();

                    var startPointBounds = GetStartingPointBounds(wnd.ActualWidth, wnd.ActualHeight, monitorArea);

                    // The offset is applied to the mouse position before the nearest allowed point
                    // is chosen, so an offset window is still kept on the monitor.
                    var point = startPointBounds.GetNearestPointTo(mousePosition.Shift(dx, dy));
                    wnd.Left = point.X;
                    wnd.Top = point.Y;

                    return;
                }
            };

            return wnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanBeMoved(this Window wnd)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window ReduceHeightToFitWorkingArea(this Window wnd)
        {
            // Uses the monitor under the mouse at the time of this call, not at load time.
            wnd.MaxHeight = PopupHeightHelper.GetPopupMaxHeight(WorkingAreaProvider.GetMonitorAreaUnderMouse().Height);
            return wnd;
        }
    }
}
