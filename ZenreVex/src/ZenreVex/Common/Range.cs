using System;
using System.Globalization;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// A closed range of values [Left, Right]; either bound may be infinite
    /// </summary>
    [ProtoContract, Serializable]
    public class Range : IEquatable<Range>
    {
        /// <summary>
        /// Tolerance of comparisons of double values
        /// </summary>
        public const double Deviation = 0.000001;

        /// <summary>
        /// IsRequired makes protobuf write the bound even when it is 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double Left;

        [ProtoMember(2, IsRequired = true)]
        public double Right;

        /// <summary>
        /// These instances are shared and their fields are writable; take ZeroToInf or ZeroTo100
        /// when the range will be edited.
        /// </summary>
        public static readonly Range ZeroToInfInstance = new Range(0, double.PositiveInfinity);
        public static readonly Range ZeroTo100Instance = new Range(0, 100);

        /// <summary>
        /// New range [0, +inf)
        /// </summary>
        public static Range ZeroToInf => new Range(0, double.PositiveInfinity);

        /// <summary>
        /// New range [0, 100]
        /// </summary>
        public static Range ZeroTo100 => new Range(0, 100);

        public Range()
        {
        }

        public Range(double left, double right)
        {
            Left = left;
            Right = right;
        }

        /// <summary>
        /// This is an exact compare, with no Deviation.
        /// </summary>
        public bool IsZeroToInf => Left == 0 && double.IsPositiveInfinity(Right);
        /// <summary>
        /// True for any range covering [0, 100], not only one equal to it; IsFrom2To10 does the
        /// same for [2, 10].
        /// </summary>
        public bool IsFrom0To100 => Left <= 0 && Right >= 100;
        public bool IsInfToInf => double.IsNegativeInfinity(Left) && double.IsPositiveInfinity(Right);
        public bool IsFrom2To10 => Left <= 2 && Right >= 10;

        public double Width => Right - Left;

        /// <summary>
        /// Bounds are widened by deviation: [10, 20] holds 20.0000005 but not 20.00001.
        /// </summary>
        public bool Contains(double value, double deviation = Deviation) => value >= Left - deviation && value <= Right + deviation;

        /// <summary>
        /// This is the same test as Overlaps: true when range lies inside this one.
        /// </summary>
        public bool Contains(Range range) => range.Left >= Left - Deviation && range.Right <= Right + Deviation;

        /// <summary>
        /// True if this range covers the whole of range
        /// </summary>
        public bool Overlaps(Range range, double deviation = Deviation) => Left <= range.Left + deviation && Right >= range.Right - deviation;

        /// <summary>
        /// True if the two ranges have a point in common (within the deviation)
        /// </summary>
        public bool Intersect(Range range, double deviation = Deviation) => Left <= range.Right + deviation && range.Left <= Right + deviation;

        /// <summary>
        /// True if range covers the whole of this range
        /// </summary>
        public bool IsOverlappedBy(Range range) => range.Overlaps(this);

        /// <summary>
        /// Distance from value to the nearest point of the range, 0 inside it
        /// </summary>
        public double AbsDistanceTo(double value) => value < Left ? Left - value : value > Right ? value - Right : 0;

        /// <summary>
        /// A divider of 0 gives infinities, or NaN for a 0 bound, not an exception: [0, 10] / 0 is
        /// [NaN, inf]. A negative divider leaves Left above Right.
        /// </summary>
        public Range Divide(double divider) => new Range(Left / divider, Right / divider);

        public Range Clone() => new Range(Left, Right);

        /// <summary>
        /// "name: 10-20", "name >= 10" (right bound infinite), "name <= 20" (left bound infinite)
        /// </summary>
        public string GetDescription(string name, int digits)
        {
            // A range infinite at both ends falls through to the last form, "name: -inf-inf".
            if (double.IsPositiveInfinity(Right) && !double.IsNegativeInfinity(Left))
                return $"{name} >= {Round(Left, digits)}";
            if (double.IsNegativeInfinity(Left) && !double.IsPositiveInfinity(Right))
                return $"{name} <= {Round(Right, digits)}";
            return $"{name}: {Round(Left, digits)}-{Round(Right, digits)}";
        }

        public string ToStringRounded(int digits = 2) => $"{Round(Left, digits)}-{Round(Right, digits)}";

        private static string Round(double value, int digits)
        {
            if (double.IsPositiveInfinity(value))
                return "inf";
            if (double.IsNegativeInfinity(value))
                return "-inf";
            // Invariant culture keeps the decimal mark a point in every locale.
            return Math.Round(value, digits).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null gives false.
        /// </summary>
        public bool Equals(Range other) => !ReferenceEquals(other, null) && Same(Left, other.Left) && Same(Right, other.Right);

        /// <summary>
        /// a.Equals(b) covers infinities and NaN, where the difference is NaN: inf - inf is NaN,
        /// yet inf equals inf.
        /// </summary>
        private static bool Same(double a, double b) => a.Equals(b) || Math.Abs(a - b) < Deviation;

        public override bool Equals(object obj) => Equals(obj as Range);

        /// <summary>
        /// Bounds are rounded to 4 places, coarser than Deviation, so 10 and 10.0000001 hash the
        /// same.
        /// </summary>
        public override int GetHashCode() => Math.Round(Left, 4).GetHashCode() * 397 ^ Math.Round(Right, 4).GetHashCode();

        public override string ToString() => $"{Left}-{Right}";
    }
}
