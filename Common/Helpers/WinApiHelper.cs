/*
 * Wraps user32 calls to find windows by title, window class or owning process, to read their
 * titles and client areas, and to move them. FindTable walks the visible top-level windows, and
 * FindTablePacific falls back to their child windows. Each search runs a callback under
 * EnumWindows or EnumChildWindows, which writes into a captured local and returns false to stop
 * early. Positions and sizes are raw screen pixels from the API.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace Common
{
    /// <summary>The Windows API calls that find the poker tables' windows and measure and move windows (in device pixels).</summary>
    public static class WinApiHelper
    {
        /// <summary>The first visible top-level window (of the window class given, when one is) whose title matches;
        /// IntPtr.Zero when there is none.</summary>
        public static IntPtr FindTable(Func<string, bool> titleMatches, string className = null)
        {
            // Set by the callback, which EnumWindows runs synchronously before it returns.
            var found = IntPtr.Zero;
            EnumWindows((hwnd, lParam) =>
            {
                if (IsCandidate(hwnd, className) && titleMatches(GetWindowTitle(hwnd)))
                {
                    found = hwnd;
                    // Returning false stops the enumeration at the first match. The walk goes in Z
                    // order, so the topmost matching window wins.
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return found;
        }

        /// <summary>Like <see cref="FindTable"/>, and also among the child windows of the top-level windows of the class,
        /// where 888poker shows its tables.</summary>
        public static IntPtr FindTablePacific(Func<string, bool> titleMatches, string className = null)
        {
            // Top-level windows are tried first; children are searched only when none matched.
            var found = FindTable(titleMatches, className);
            if (found != IntPtr.Zero) return found;
            EnumWindows((hwnd, lParam) =>
            {
                if (!IsCandidate(hwnd, className)) return true;
                // EnumChildWindows visits nested children too. Children are matched by title
                // alone, with no visibility or class test.
                EnumChildWindows(hwnd, (child, l) =>
                {
                    if (titleMatches(GetWindowTitle(child)))
                    {
                        found = child;
                        return false;
                    }
                    return true;
                }, IntPtr.Zero);
                // Returning false once a child matched stops the outer walk as well.
                return found == IntPtr.Zero;
            }, IntPtr.Zero);
            return found;
        }

        public static string GetWindowTitle(IntPtr hwnd)
        {
            var length = GetWindowTextLength(hwnd);
            // Zero means no title or a failed call; either way the text call is skipped.
            if (length <= 0) return string.Empty;
            // One extra slot for the terminating null that GetWindowText counts in maxCount;
            // without it the last character is cut off.
            var builder = new StringBuilder(length + 1);
            GetWindowText(hwnd, builder, builder.Capacity);
            return builder.ToString();
        }

        /// <summary>The visible top-level windows of the running processes of that name.</summary>
        public static List<IntPtr> GetWindowsByProcess(string processName)
        {
            var ids = new HashSet<int>();
            // Only the ids are kept, so each Process is disposed right away.
            foreach (var process in Process.GetProcessesByName(processName))
            {
                ids.Add(process.Id);
                process.Dispose();
            }
            var windows = new List<IntPtr>();
            EnumWindows((hwnd, lParam) =>
            {
                // The owner's process id decides whether the window belongs to one of the named
                // processes.
                GetWindowThreadProcessId(hwnd, out var processId);
                if (ids.Contains((int)processId) && IsWindowVisible(hwnd))
                    windows.Add(hwnd);
                return true;
            }, IntPtr.Zero);
            return windows;
        }

        public static bool IsWindow(IntPtr hwnd)
        {
            // The zero check spares a native call for a handle that was never set.
            return hwnd != IntPtr.Zero && IsWindowNative(hwnd);
        }

        /// <summary>The window's client area on the screen; null when the window is gone.</summary>
        public static Rect? GetClientArea(IntPtr hwnd)
        {
            // GetClientRect returns the client size with Left and Top at 0, so it carries no
            // screen position.
            if (!IsWindow(hwnd) || !GetClientRect(hwnd, out var client)) return null;
            var origin = new POINT();
            // Converting client (0,0) gives the client area's screen origin: an 800x600 client at
            // screen (100,50) yields Rect(100,50,800,600).
            if (!ClientToScreen(hwnd, ref origin)) return null;
            return new Rect(origin.X, origin.Y, client.Right - client.Left, client.Bottom - client.Top);
        }

        public static bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint)
        {
            return MoveWindowNative(hwnd, x, y, width, height, repaint);
        }

        private static bool IsCandidate(IntPtr hwnd, string className)
        {
            if (!IsWindowVisible(hwnd)) return false;
            if (className == null) return true;
            var builder = new StringBuilder(256);
            GetClassName(hwnd, builder, builder.Capacity);
            // Class names are compared exactly, including case.
            return builder.ToString() == className;
        }

        private delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

        /// <summary>
        /// POINT and RECT mirror the Win32 layouts field for field.
        /// </summary>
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

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hwnd);

        /// <summary>
        /// The entry point is renamed so the public IsWindow wrapper can keep the API's name;
        /// MoveWindow below does the same.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern bool IsWindowNative(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hwnd, out RECT rect);

        [DllImport("user32.dll")]
        private static extern bool ClientToScreen(IntPtr hwnd, ref POINT point);

        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool MoveWindowNative(IntPtr hwnd, int x, int y, int width, int height, bool repaint);
    }
}
