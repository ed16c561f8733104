using System;
using System.Linq;

namespace ZenreVex.Model
{
    public partial class StatsTable
    {
        /// <summary>The fewest rows a table keeps (a cleared table has one cell's room).</summary>
        public int MinRowsCount => 1;

        /// <summary>The fewest columns a table keeps.</summary>
        public int MinColumnsCount => 1;

        /// <summary>Set when the cells were replaced: the editor raises the change of every cell's categories and calculated items once.</summary>
        public bool ForceUpdateCategories { get; set; }

        /// <summary>Grows RowCount and ColumnCount to hold every cell with its span.</summary>
        public void UpdateRowsColumnsCountFromCells()
        {
            if (Cells == null || Cells.Count == 0)
                return;
            RowCount = Math.Max(RowCount, Cells.Max(cell => cell.Row + Math.Max(1, cell.RowSpan)));
            ColumnCount = Math.Max(ColumnCount, Cells.Max(cell => cell.Column + Math.Max(1, cell.ColumnSpan)));
        }
    }
}
