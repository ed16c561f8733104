/*
 * Marker attribute for properties and fields with no data. Unlike the other markers it is not
 * sealed, so it can be subclassed.
 */
#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class UndoRedoTestIgnoreAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UndoRedoTestIgnoreAttribute()
        {
        }
    }
}
