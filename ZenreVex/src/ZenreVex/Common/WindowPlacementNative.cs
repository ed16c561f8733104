using System;
using System.Runtime.InteropServices;

namespace ZenreVex.Common
{
    /// <summary>
    /// The Win32 WINDOWPLACEMENT structure: how a window is shown and where it stands when normal, minimized, maximized
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        /// <summary>
        /// Field order follows the Win32 layout. length must hold the structure size, for example
        /// Marshal.SizeOf(typeof(WINDOWPLACEMENT)), before the native call.
        /// </summary>
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
