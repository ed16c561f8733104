using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Common;

namespace HudBase
{
    /// <summary>
    /// Puts the HUDs on the poker tables' windows: each HUD is a transparent window owned by its table's window (so it stays
    /// above it, and hides and goes with it), and the controller tells when a table's window moves, changes its size or closes.
    /// </summary>
    public class HudBaseController
    {
        /// <summary>
        /// The hook takes the whole event range from DESTROY (0x8001) to LOCATIONCHANGE (0x800B),
        /// so OnWinEvent also receives every event in between and drops them.
        /// </summary>
        private const uint EVENT_OBJECT_DESTROY = 0x8001;
        private const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B;
        private const uint WINEVENT_OUTOFCONTEXT = 0x0000;
        private const int OBJID_WINDOW = 0;

        /// <summary>
        /// The style bit is the sign bit of an int, so the constant needs unchecked.
        /// </summary>
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// Same signature as the Win32 WinEventProc callback.
        /// </summary>
        private delegate void WinEventDelegate(IntPtr hook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime);

        // kept here so that the collector does not take the callback the hooks call
        private readonly WinEventDelegate _winEventProc;
        /// <summary>
        /// At most one hook per table's window, keyed by the table's handle.
        /// </summary>
        private readonly Dictionary<IntPtr, IntPtr> _hooksByTable = new Dictionary<IntPtr, IntPtr>();
        /// <summary>
        /// Last known client size of each table: a location change that keeps it is a move, any
        /// other one a size change.
        /// </summary>
        private readonly Dictionary<IntPtr, Size> _sizesByTable = new Dictionary<IntPtr, Size>();

        public event Action<IntPtr> WindowMoved;
        public event Action<IntPtr> WindowSizeChanged;
        public event Action<IntPtr> WindowClosed;

        public HudBaseController()
        {
            _winEventProc = OnWinEvent;
        }

        /// <summary>
        /// Shows the content in a HUD window over the table's window, on the area given (WPF units, the gaps around the table's
        /// client area included), and follows the table's window from then on. Call it on the UI thread.
        /// </summary>
        /// <param name="gapX">the HUD area's margin left and right of the table's client area</param>
        /// <param name="gapY">the HUD area's margin above and below it</param>
        /// <param name="topmost">the HUD stays above every window, not only above its table</param>
        /// <returns>the HUD window; null when the table's window is gone</returns>
        public HwndSource ShowHudBaseOnWindow(IntPtr tableHwnd, Visual content, Rect area, double gapX, double gapY, bool topmost)
        {
            // A table's window that is already gone gets no HUD and no hook.
            if (!WinApiHelper.IsWindow(tableHwnd))
                return null;

            var parameters = new HwndSourceParameters("HUD")
            {
                ParentWindow = tableHwnd, // with WS_POPUP the table's window is the owner
                WindowStyle = WS_POPUP | WS_VISIBLE,
                ExtendedWindowStyle = WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE | (topmost ? WS_EX_TOPMOST : 0),
                UsesPerPixelOpacity = true,
                PositionX = ((int)area.Left).FromDpiPixelsToPixels(),
                PositionY = ((int)area.Top).FromDpiPixelsToPixels(),
                Width = ((int)area.Width).FromDpiPixelsToPixels(),
                Height = ((int)area.Height).FromDpiPixelsToPixels()
            };

            // The controller keeps no reference to the HUD window; only the caller holds it.
            var source = new HwndSource(parameters) { RootVisual = content };
            // The gaps are taken off both sides, e.g. width 800 with gapX 10 gives a client width
            // of 780.
            Follow(tableHwnd, area.Width - 2 * gapX, area.Height - 2 * gapY);
            return source;
        }

        private void Follow(IntPtr tableHwnd, double clientWidth, double clientHeight)
        {
            // Gaps wider than the area give 0 instead of a negative size; the real client area
            // replaces this estimate whenever it can be read.
            _sizesByTable[tableHwnd] = new Size(Math.Max(0, clientWidth), Math.Max(0, clientHeight));
            if (WinApiHelper.GetClientArea(tableHwnd) is Rect client)
                _sizesByTable[tableHwnd] = client.Size;

            // A table that is already followed only gets its size refreshed, so repeated calls
            // never stack hooks.
            if (_hooksByTable.ContainsKey(tableHwnd))
                return;

            // The hook covers only the thread and process that own the table's window; with
            // WINEVENT_OUTOFCONTEXT the callback runs on this thread, which needs a message loop.
            uint threadId = GetWindowThreadProcessId(tableHwnd, out uint processId);
            IntPtr hook = SetWinEventHook(EVENT_OBJECT_DESTROY, EVENT_OBJECT_LOCATIONCHANGE, IntPtr.Zero, _winEventProc, processId, threadId, WINEVENT_OUTOFCONTEXT);
            // A failed hook is not stored, so the table gets no events and a later call tries
            // again.
            if (hook != IntPtr.Zero)
                _hooksByTable[tableHwnd] = hook;
        }

        private void OnWinEvent(IntPtr hook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime)
        {
            // The hook also reports child objects and the thread's other windows; only the
            // followed tables' own windows count.
            if (idObject != OBJID_WINDOW || idChild != 0 || !_hooksByTable.ContainsKey(hwnd))
                return;

            if (eventType == EVENT_OBJECT_DESTROY)
            {
                // The hook and the size are removed before WindowClosed, so handlers see the table
                // as no longer followed.
                UnhookWinEvent(_hooksByTable[hwnd]);
                _hooksByTable.Remove(hwnd);
                _sizesByTable.Remove(hwnd);
                WindowClosed?.Invoke(hwnd);
                return;
            }

            // Events between the two codes are ignored, and so is a location change once the
            // client area can't be read.
            if (eventType != EVENT_OBJECT_LOCATIONCHANGE || !(WinApiHelper.GetClientArea(hwnd) is Rect client))
                return;

            if (_sizesByTable.TryGetValue(hwnd, out Size size) && size == client.Size)
            {
                WindowMoved?.Invoke(hwnd);
                return;
            }

            // The new size is stored before the event, so the next move compares against it.
            _sizesByTable[hwnd] = client.Size;
            WindowSizeChanged?.Invoke(hwnd);
        }

        /// <summary>
        /// Returns zero when the hook can't be set.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate winEventProc, uint idProcess, uint idThread, uint flags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr winEventHook);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);
    }
}
