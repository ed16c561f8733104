using System;
using System.Runtime.InteropServices;

namespace ZenreVex.Common
{
    //The RECT structure represents the coordinates of the upper-left and lower-right corners of a rectangle.
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct RECT
    {
        /// <summary>
        /// Field order is the marshaled memory order, so keep Left, Top, Right, Bottom as declared.
        /// </summary>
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
