/*
 * Turns a drag of a resize thumb into a DeltaSize, choosing which of its four arguments receive
 * shiftX and shiftY from where the thumb sits. Left and top thumbs put the shift into the first
 * two arguments and its negation into the last two, while right and bottom thumbs only add to the
 * last two. A combination with no case throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

// ReSharper disable InconsistentNaming

namespace ZenreVex.Common
{
    public class ResizingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DeltaSize GetShiftDeltaSize(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            switch (thumbHorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    {
                        switch (thumbVerticalAlightment)
                        {
                            case VerticalAlignment.Top:
                                // A top-left drag of (5, -3) gives (5, -3, -5, 3).
                                return new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);
                            case VerticalAlignment.Center:
                                return new DeltaSize(shiftX, 0, -shiftX, 0);
                            case VerticalAlignment.Bottom:
                                // A bottom-left drag of (5, 4) gives (5, 0, -5, 4): the horizontal
                                // part works as on the left edge, the vertical part as on the
                                // bottom edge.
                                return new DeltaSize(shiftX, 0, -shiftX, shiftY);
                        }
                    }
                    break;
                case HorizontalAlignment.Center:
                    {
                        switch (thumbVerticalAlightment)
                        {
                            case VerticalAlignment.Top:
                                return new DeltaSize(0, shiftY, 0, -shiftY);
                            case VerticalAlignment.Bottom:
                                // A bottom-centre thumb ignores shiftX entirely.
                                return new DeltaSize(0, 0, 0, shiftY);
                        }
                    }
                    break;
                case HorizontalAlignment.Right:
                    {
                        switch (thumbVerticalAlightment)
                        {
                            case VerticalAlignment.Bottom:
                                return new DeltaSize(0, 0, shiftX, shiftY);
                            case VerticalAlignment.Top:
                                // A top-right drag of (5, -3) gives (0, -3, 5, 3).
                                return new DeltaSize(0, shiftY, shiftX, -shiftY);
                            case VerticalAlignment.Center:
                                return new DeltaSize(0, 0, shiftX, 0);
                        }

                    }
                    break;
            }

            // Any pair not listed ends here and throws, including the centre-centre thumb and
            // Stretch on either axis.
            throw new ArgumentException("GetShiftDeltaSize");
        }
    }
}
