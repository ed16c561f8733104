/*
 * Data-free marker attribute limited to properties and fields; code inspecting those members
 * decides what its presence means.
 */
#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FinalAttribute : Attribute
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FinalAttribute()
        {
        }

        #endregion
    }
}
