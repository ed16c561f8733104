using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Common
{
    /// <remarks>
    /// Если необходимо проверить попадание в интервал, то пределы интервала,
    /// могут быть перечислены в любом порядке
    /// </remarks>
    public static class IntervalExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInRange(this int value, int left, int right)
        {
            return left <= value && value <= right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInRangeUknownOrder(this int value, int limit1, int limit2)
        {
            // Orders the limits, e.g. limits 7 and 3 give min 3 and max 7. Equal limits give a
            // one-point range.
            var min = limit1 > limit2 ? limit2 : limit1;
            var max = limit1 == min ? limit2 : limit1;
            return min <= value && value <= max;
        }

        /// <summary>
        /// Пересекаются ли интервалы. Возможно задать допуск
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRangesIntersect(double left1, double right1, double left2, double right2,
                                             double tolerance = 0)
        {
            // Each interval is widened by tolerance on both sides, so a gap of up to twice the
            // tolerance still counts as intersecting.
            left1 -= tolerance;
            left2 -= tolerance;
            right1 += tolerance;
            right2 += tolerance;

            // Inclusive bounds, so touching ends intersect. The two checks cover either interval
            // starting inside the other.
            if (left1 >= left2 && left1 <= right2) return true;
            if (left2 >= left1 && left2 <= right1) return true;
            return false;
        }

        /// <summary>
        /// перекрытие интервалов для бенчей: один интервал начинается строго внутри другого,
        /// либо совпадают (с допуском) левые или правые границы
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRangesOverlapped(double left1, double right1, double left2, double right2,
                                              double tolerance = 0)
        {
            left1 -= tolerance;
            left2 -= tolerance;
            right1 += tolerance;
            right2 += tolerance;

            // Strict bounds, so intervals that only touch end to start do not count here.
            if (left1 > left2 && left1 < right2)
                return true;
            if (left2 > left1 && left2 < right1)
                return true;

            // Both lefts and both rights were shifted by the same amount, so their differences
            // match the unshifted bounds.
            if (left1.IsAlmostEqual(left2, tolerance) ||
                right1.IsAlmostEqual(right2, tolerance)) return true;

            return false;
        }
    }
}
