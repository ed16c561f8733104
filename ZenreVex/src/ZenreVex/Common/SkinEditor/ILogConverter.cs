namespace ZenreVex.Common.SkinEditor
{
    /// <summary>
    /// Writes a field's value as log text ([Converter(typeof(...))] on the field)
    /// </summary>
    public interface ILogConverter
    {
        /// <summary>
        /// Returns the text written to the log for obj, the field's value.
        /// </summary>
        string Convert(object obj);
    }
}
