using System.Collections.Generic;

namespace ZenreVex.Model.Helpers
{
    /// <summary>Orders a table's cells as they are read: row by row from the top, each row from the left.</summary>
    public class StatsTableCellComparer : IComparer<StatsTableCell>
    {
        public int Compare(StatsTableCell x, StatsTableCell y)
        {
            // Null sorts before any cell; two nulls are equal through ReferenceEquals.
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            // Row decides first, so (0, 5) precedes (1, 0).
            var byRow = x.Row.CompareTo(y.Row);
            return byRow != 0 ? byRow : x.Column.CompareTo(y.Column);
        }
    }
}
