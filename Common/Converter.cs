/*
 * Wraps a delegate as an IConverter: Convert passes the value to the function given at
 * construction and returns its result.
 */
using System;

namespace Common
{
    /// <summary>An IConverter made of a function.</summary>
    public class Converter<TIn, TOut> : IConverter<TIn, TOut>
    {
        private readonly Func<TIn, TOut> convert;

        public Converter(Func<TIn, TOut> convert)
        {
            this.convert = convert;
        }

        public TOut Convert(TIn value)
        {
            return convert(value);
        }
    }
}
