using System.Windows;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>A cell content aligned in its cell; a new content of the cell keeps the old one's alignment.</summary>
    public interface IAlignable
    {
        /// <summary>
        /// Placement of the content inside its cell, set on both axes.
        /// </summary>
        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }
    }
}
