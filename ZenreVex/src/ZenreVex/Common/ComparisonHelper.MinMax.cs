using System.Linq;

namespace ZenreVex.Common
{
    public static partial class ComparisonHelper
    {
        /// <summary>The greatest of the values (the graphs' bounds over the lines shown).</summary>
        public static double Max(params double[] values)
        {
            // Enumerable.Max and Min throw InvalidOperationException when no value is passed.
            return values.Max();
        }

        /// <summary>The least of the values.</summary>
        public static double Min(params double[] values)
        {
            return values.Min();
        }
    }
}
