/*
 * Integer X and Y coordinate pair with sequential layout, so fields keep their declared order when
 * passed to native code.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenreVex.Common
{
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
