using System;
using System.Globalization;

namespace Common
{
    public static class DoubleExtensions
    {
        /// <summary>The tolerance under which two amounts count as equal.</summary>
        public const double DefaultEpsilon = 1e-06;

        public static double Rounded(this double value, int digits = 0)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static bool IsAlmostEqual(this double value, double other, double epsilon = DefaultEpsilon)
        {
            if (double.IsInfinity(value) || double.IsInfinity(other)) return value.Equals(other);
            return Math.Abs(value - other) < epsilon;
        }

        /// <summary>Two missing values are equal; a missing value equals no present one.</summary>
        public static bool IsAlmostEqual(this double? value, double? other, double epsilon = DefaultEpsilon)
        {
            if (!value.HasValue || !other.HasValue) return value.HasValue == other.HasValue;
            return value.Value.IsAlmostEqual(other.Value, epsilon);
        }

        public static bool IsAlmostZero(this double value, double epsilon = DefaultEpsilon)
        {
            return Math.Abs(value) < epsilon;
        }

        /// <summary>The number with thousands separated by commas: 1234567 gives "1,234,567".</summary>
        public static string ToStringWithComma(this int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
