using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Common;

namespace HudBase
{
    /// <summary>
    /// Shows the HUDs over the poker tables' windows, each in a transparent window of its own owned by the table (it
    /// stays above the table and goes with it), and tells of each table moved, resized or closed.
    /// </summary>
    public class HudBaseController : IDisposable
    {
        public event Action<IntPtr> WindowMoved = delegate { };
        public event Action<IntPtr> WindowSizeChanged = delegate { };
        public event Action<IntPtr> WindowClosed = delegate { };

        private const uint EVENT_OBJECT_DESTROY = 0x8001;
        private const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B;
        private const uint WINEVENT_OUTOFCONTEXT = 0;
        private const int OBJID_WINDOW = 0;
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>The client area of each table with a HUD, as last seen.</summary>
        private readonly Dictionary<IntPtr, Rect> tables = new Dictionary<IntPtr, Rect>();
        private readonly WinEventDelegate onWinEvent;
        private IntPtr hook;

        public HudBaseController()
        {
            onWinEvent = OnWinEvent;
        }

        /// <summary>
        /// Shows the content over the table in the area given (in device-independent pixels, the gaps around the table's
        /// client area included): a window owned by the table, transparent where the content is; it takes the focus
        /// only when activatable. The table is followed from then on.
        /// </summary>
        public HwndSource ShowHudBaseOnWindow(IntPtr tableHwnd, UIElement content, Rect area, double gapX, double gapY,
            bool activatable)
        {
            if (!WinApiHelper.IsWindow(tableHwnd))
                return null;

            var source = new HwndSource(new HwndSourceParameters("HudBase")
            {
                ParentWindow = tableHwnd,
                WindowStyle = WS_POPUP | WS_VISIBLE,
                ExtendedWindowStyle = WS_EX_TOOLWINDOW | (activatable ? 0 : WS_EX_NOACTIVATE),
                PositionX = ((int)area.Left).FromDpiPixelsToPixels(),
                PositionY = ((int)area.Top).FromDpiPixelsToPixels(),
                Width = ((int)area.Width).FromDpiPixelsToPixels(),
                Height = ((int)area.Height).FromDpiPixelsToPixels(),
                UsesPerPixelOpacity = true
            })
            {
                RootVisual = content
            };

            tables[tableHwnd] = WinApiHelper.GetClientArea(tableHwnd) ?? area;
            if (hook == IntPtr.Zero)
                hook = SetWinEventHook(EVENT_OBJECT_DESTROY, EVENT_OBJECT_LOCATIONCHANGE, IntPtr.Zero, onWinEvent, 0, 0,
                    WINEVENT_OUTOFCONTEXT);

            return source;
        }

        private void OnWinEvent(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild,
            uint eventThread, uint eventTime)
        {
            if (idObject != OBJID_WINDOW || !tables.TryGetValue(hwnd, out var last))
                return;

            if (eventType == EVENT_OBJECT_DESTROY)
            {
                tables.Remove(hwnd);
                WindowClosed(hwnd);
                return;
            }

            if (eventType != EVENT_OBJECT_LOCATIONCHANGE)
                return;

            var area = WinApiHelper.GetClientArea(hwnd);
            if (area == null)
            {
                tables.Remove(hwnd);
                WindowClosed(hwnd);
                return;
            }

            tables[hwnd] = area.Value;
            if (area.Value.Size != last.Size)
                WindowSizeChanged(hwnd);
            else if (area.Value.Location != last.Location)
                WindowMoved(hwnd);
        }

        public void Dispose()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWinEvent(hook);
                hook = IntPtr.Zero;
            }
            tables.Clear();
        }

        private delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject,
            int idChild, uint eventThread, uint eventTime);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc,
            WinEventDelegate callback, uint idProcess, uint idThread, uint flags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);
    }
}
