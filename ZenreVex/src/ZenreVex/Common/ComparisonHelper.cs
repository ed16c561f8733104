/*
 * Extension that decides whether two values are equal by walking their members with
 * CompareNetObjects instead of calling Equals.
 */
using System.Runtime.CompilerServices;
using KellermanSoftware.CompareNetObjects;

namespace ZenreVex.Common
{
    public static partial class ComparisonHelper
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EqualsByReflection<T>(this T obj1, T obj2)
        {
            // Static fields and properties are left out, so only instance state decides the
            // result.
            var compareLogic = new CompareLogic(new ComparisonConfig() { CompareStaticProperties = false, CompareStaticFields = false });

            return compareLogic.Compare(obj1, obj2).AreEqual;
        }
    }
}
