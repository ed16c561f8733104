using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Event arguments carrying one value (the new color of a color dialog, ...)
    /// </summary>
    public class SingleValueEventArgs<T> : EventArgs
    {
        public SingleValueEventArgs(T value)
        {
            Value = value;
        }

        /// <summary>
        /// Read-only. It is set once by the constructor.
        /// </summary>
        public T Value { get; }
    }
}
