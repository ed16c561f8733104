/*
 * Gives the mouse position and a monitor's working area in a window's units by calling user32 and
 * converting between device pixels and WPF units. GetWorkingArea converts the point to device
 * pixels, asks Windows for the nearest monitor and converts its work rectangle back through the
 * same window's transform. When the visual has no window source, both conversions use the identity
 * matrix, so the values stay in device pixels.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Common
{
    /// <summary>The working areas of the monitors (the screen less the task bar) and the mouse position, in WPF units.</summary>
    public static class WorkingAreaProvider
    {
        /// <summary>The working area of the monitor under the mouse.</summary>
        public static Rect GetMonitorAreaUnderMouse()
        {
            // Null when there is no application or no main window; then the result is in device
            // pixels.
            var visual = Application.Current?.MainWindow;
            return GetWorkingArea(visual, GetMousePosition(visual));
        }

        /// <summary>The mouse position on the screen, in the units of the visual's screen (device pixels without one).</summary>
        public static Point GetMousePosition(Visual visual)
        {
            GetCursorPos(out var point);
            return FromDevice(visual, new Point(point.X, point.Y));
        }

        /// <summary>The working area of the monitor nearest to the point.</summary>
        public static Rect GetWorkingArea(Visual visual, Point at)
        {
            var device = ToDevice(visual, at);
            // The casts drop any fraction, and MONITOR_DEFAULTTONEAREST makes a point off every
            // screen still find a monitor.
            var monitor = MonitorFromPoint(new POINT { X = (int)device.X, Y = (int)device.Y }, MONITOR_DEFAULTTONEAREST);
            // GetMonitorInfo needs cbSize set to the structure's size before the call.
            var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            // If the lookup fails, the primary monitor's work area is returned instead.
            if (monitor == IntPtr.Zero || !GetMonitorInfo(monitor, ref info))
                return SystemParameters.WorkArea;
            // Both corners are converted, so at 150% scaling a 1920 by 1040 work area becomes 1280
            // by about 693.33.
            var topLeft = FromDevice(visual, new Point(info.rcWork.Left, info.rcWork.Top));
            var bottomRight = FromDevice(visual, new Point(info.rcWork.Right, info.rcWork.Bottom));
            return new Rect(topLeft, bottomRight);
        }

        private static Point FromDevice(Visual visual, Point point) => GetTransform(visual, true).Transform(point);

        private static Point ToDevice(Visual visual, Point point) => GetTransform(visual, false).Transform(point);

        private static Matrix GetTransform(Visual visual, bool fromDevice)
        {
            // PresentationSource is null until the visual is shown in a window, so the identity
            // matrix is used then.
            var target = visual == null ? null : PresentationSource.FromVisual(visual)?.CompositionTarget as HwndTarget;
            if (target == null) return Matrix.Identity;
            return fromDevice ? target.TransformFromDevice : target.TransformToDevice;
        }

        private const int MONITOR_DEFAULTTONEAREST = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// The fields must keep this order to match the native MONITORINFO layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
        }

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT point);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(POINT point, int flags);

        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr monitor, ref MONITORINFO info);
    }
}
