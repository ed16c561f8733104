using ZenreVex.Common;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>A cell content whose text is drawn with font options (size, colour, bold, underline).</summary>
    public interface IHasFontOptions
    {
        /// <summary>
        /// Settable as a whole, so a content's font can be swapped at once.
        /// </summary>
        FontOptions FontOptions { get; set; }
    }
}
