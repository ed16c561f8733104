/*
 * Stores an integer rectangle as a position and a size, and derives its right and bottom edges
 * from them.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Being a struct, an IntRect is copied on assignment, so changing X or Width on a local copy
    /// leaves the original rectangle unchanged.
    /// </summary>
    public struct IntRect
    {
        private int _x;
        private int _y;
        private int _width;
        private int _height;

        public int X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _x;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _x = value;
        }

        public int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _y;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _y = value;
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _width;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _width = value;
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _height;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _height = value;
        }

        public int Right
        {
            // Computed on each read and never stored: X 10 and Width 30 give Right 40, and the
            // value follows any later change to X or Width.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _x + _width;
        }

        public int Bottom
        {
            // Follows the same rule as Right: Y 5 and Height 20 give Bottom 25.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _y + _height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntRect(int x, int y, int width, int height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }
    }
}
