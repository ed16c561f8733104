using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public static partial class GridExtensions
    {
        /// <summary>Adds columns of the default width (a star each), as AddRows(count) adds rows.</summary>
        public static Grid AddColumns(this Grid grid, int count)
        {
            // A count of zero or less adds nothing. Returns the grid for chaining.
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());

            return grid;
        }

        /// <summary>Adds the child in the column given of the grid's first row (a grid of one row).</summary>
        public static T AddChild<T>(this Grid grid, T el, int column) where T : UIElement
        {
            // Row 0, no margin, a span of one each way.
            return grid.AddChild(el, column, 0);
        }

        /// <summary>Adds the child in the cell given, drawn in the order of zIndex among the grid's children.</summary>
        public static T AddChild<T>(this Grid grid, T el, int column, int row, int columnSpan, int rowSpan, int zIndex)
            where T : UIElement
        {
            // Among children, a higher z-index draws on top; equal values draw in the order the
            // children were added.
            Panel.SetZIndex(el, zIndex);
            return grid.AddChild(el, column, row, 0.0, columnSpan, rowSpan);
        }
    }
}
