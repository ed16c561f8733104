namespace ZenreVex.Common
{
    /// <summary>
    /// Holds a value that may be null, so that a list can show the null value as an item of its own
    /// </summary>
    public class NullableContainer
    {
        public NullableContainer(object value)
        {
            Value = value;
        }

        public object Value { get; }

        /// <summary>
        /// A container whose Value is null still counts as an item of its own.
        /// </summary>
        public bool IsNull => Value == null;

        public override string ToString()
        {
            // A null value shows as empty text.
            return Value?.ToString() ?? string.Empty;
        }
    }
}
