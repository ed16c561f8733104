using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public sealed partial class ConverterAttribute
    {
        /// <summary>
        /// The field or property is written to the log by the ILogConverter of this type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConverterAttribute(Type converterType)
        {
            // Stored as given; the type is not checked here.
            this.converterType = converterType;
        }
    }
}
