using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
    public partial class StatsTable
    {
        public StatsTable()
        {
            // The other members expect a list, so Cells starts empty rather than null.
            Cells = new List<StatsTableCell>();
        }

        /// <summary>A table of the size given, each cell an empty text.</summary>
        public StatsTable(int columns, int rows) : this()
        {
            ColumnCount = columns;
            // ColumnCount must be set first, since AddRows fills every column.
            AddRows(rows);
        }

        /// <summary>A table of the size given holding the cells given.</summary>
        public StatsTable(int columns, int rows, IEnumerable<StatsTableCell> cells)
        {
            ColumnCount = columns;
            RowCount = rows;
            // Counts are taken as given and are not checked against the cells.
            Cells = cells.ToList();
        }
    }
}
