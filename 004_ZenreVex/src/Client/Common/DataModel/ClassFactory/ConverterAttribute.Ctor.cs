using System;

namespace ZenreVex.Common
{
    public sealed partial class ConverterAttribute
    {
        /// <param name="converterType">an ILogConverter that writes the field's value into the log</param>
        public ConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }
    }
}
