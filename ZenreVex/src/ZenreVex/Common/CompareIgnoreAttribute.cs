/*
 * Marker attribute for properties and fields that carries no data; it means only what code
 * checking for it decides.
 */
#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class CompareIgnoreAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CompareIgnoreAttribute()
        {
        }
    }
}
