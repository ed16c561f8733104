/*
 * Attribute for properties and fields that stores a Type in ConverterType. It does no checking, so
 * any type, or null, can be stored for code that reads the attribute.
 */
#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace ZenreVex.Common
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed partial class ConverterAttribute : Attribute
    {
        private Type converterType;

        #region Properties

        public Type ConverterType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.converterType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.converterType = value; }
        }

        #endregion
    }
}
