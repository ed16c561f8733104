using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>The columns counterpart of GridExtensions.AddRows(grid, count).</summary>
    public static class GridColumnsExtensions
    {
        /// <summary>Adds columns of the default width to the grid.</summary>
        public static Grid AddColumns(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());

            return grid;
        }
    }
}
