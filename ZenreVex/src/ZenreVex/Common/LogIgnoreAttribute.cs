/*
 * Marker attribute with no data, limited to properties and fields; code that examines members
 * decides what its presence means.
 */
#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class LogIgnoreAttribute : Attribute
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogIgnoreAttribute()
        {
        }

        #endregion
    }
}
