/*
 * A plain data holder that pairs a list of stats table cells with a cut flag, the table they
 * belong to, and the column and row they started at. The constructor stores the list reference as
 * given.
 */
namespace ZenreVex.PopupHudEditor
{
    using System.Collections.Generic;

    using Model;

    public class CopyStatsTableCellsData
    {
        public List<StatsTableCell> Cells;

        public bool ToCut;

        public StatsTableViewModel ParentTable;

        public int InitialColumnInParentTable;

        public int InitialRowInParentTable;

        public CopyStatsTableCellsData(List<StatsTableCell> cells, bool toCut, StatsTableViewModel parentTable,
          int initialColumn, int initialRow)
        {
            Cells = cells;
            ToCut = toCut;
            ParentTable = parentTable;
            InitialColumnInParentTable = initialColumn;
            InitialRowInParentTable = initialRow;
        }
    }
}
