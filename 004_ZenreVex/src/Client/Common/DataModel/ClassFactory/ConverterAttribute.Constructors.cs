using System;

namespace ZenreVex.Common
{
    public sealed partial class ConverterAttribute
    {
        /// <summary>
        /// The member is written to the log through an object of converterType.
        /// </summary>
        public ConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }
    }
}
