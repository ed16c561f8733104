/*
 * Holds four doubles, X, Y, Width and Height, that can be scaled into a new instance, printed, and
 * tested against a magnitude threshold.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public partial class DeltaSize
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeltaSize GetMultiplied(double multiplier)
        {
            // Returns a new instance and leaves this one unchanged; (2, 4, 10, 20) times 0.5 gives
            // (1, 2, 5, 10).
            return new DeltaSize(X * multiplier, Y * multiplier, Width * multiplier, Height * multiplier);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format("{0},{1}; {2},{3}", X, Y, Width, Height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBiggerThan(double delta)
        {
            // Signs are ignored and one component suffices: with delta 1, X = -1.5 alone makes
            // this true.
            return Math.Abs(X) >= delta || Math.Abs(Y) >= delta || Math.Abs(Width) >= delta || Math.Abs(Height) >= delta;
        }
    }
}
