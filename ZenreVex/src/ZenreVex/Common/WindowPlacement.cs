/*
 * Saves and restores a window's position, size and show state as XML text by serializing the Win32
 * WINDOWPLACEMENT structure with a single shared XmlSerializer. GetPlacement reads the placement
 * with GetWindowPlacement and returns it as UTF-8 XML. SetPlacement parses such text and applies
 * it with SetWindowPlacement. A window saved while minimized comes back in its normal state, and
 * empty or unparseable input leaves the window as it is.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenreVex.Common
{
    public static class WindowPlacement
    {
        private static Encoding encoding;
        private static XmlSerializer serializer;

        /// <summary>
        /// These are Win32 show-state values for WINDOWPLACEMENT.showCmd.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;

        /// <summary>
        /// The field order follows the Win32 MONITORINFO layout, and cbSize must hold the
        /// structure's size before GetMonitorInfo is called.
        /// </summary>
        struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        [DllImport("user32.Dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT placement);

        [DllImport("user32.Dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT placement);

        [DllImport("user32.Dll")]
        static extern IntPtr MonitorFromWindow(IntPtr hWnd, uint flags);

        [DllImport("user32.Dll")]
        static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        /// <summary>
        /// Building an XmlSerializer is costly, so one instance is made once and reused by both
        /// methods.
        /// </summary>
        static WindowPlacement()
        {
            encoding = new UTF8Encoding();
            serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));
        }

        public static void SetPlacement(IntPtr windowHandle, string placementXml)
        {
            byte[] xmlBytes;

            // Null or empty text means no placement was saved, so the window keeps its current
            // placement.
            if (string.IsNullOrEmpty(placementXml))
            {
                return;
            }

            xmlBytes = encoding.GetBytes(placementXml);

            try
            {
                WINDOWPLACEMENT placement;

                using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                {
                    placement = (WINDOWPLACEMENT)serializer.Deserialize(memoryStream);
                }

                // length must equal the structure's size for SetWindowPlacement to accept it;
                // flags are cleared so no saved flag value is reapplied.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                // For example, a saved showCmd of 2 (minimized) becomes 1 so the window reopens
                // normal, while 3 (maximized) is kept.
                placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                SetWindowPlacement(windowHandle, ref placement);
            }
            catch (InvalidOperationException)
            {
                // Parsing placement XML failed. Fail silently.
            }
        }

        public static string GetPlacement(IntPtr windowHandle)
        {
            WINDOWPLACEMENT placement;
            placement = new WINDOWPLACEMENT();
            GetWindowPlacement(windowHandle, out placement);
            string res;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] xmlBytes;

                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8))
                {
                    serializer.Serialize(xmlTextWriter, placement);
                    xmlBytes = memoryStream.ToArray();
                }

                // Decoding uses the same UTF-8 encoding that SetPlacement uses to turn the text
                // back into bytes.
                res = encoding.GetString(xmlBytes);
            }

            return res;
        }

        /// <summary>
        /// Fields are sequential in Win32 order, so reordering them would break marshalling.
        /// </summary>
        private struct POINT
        {
            public int X;

            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        /// <summary>
        /// The order Left, Top, Right, Bottom matches the Win32 RECT that MONITORINFO embeds.
        /// </summary>
        private struct RECT
        {
            public int Left;

            public int Top;

            public int Right;

            public int Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }
        }
    }
}
