/*
 * Holds a grid of cells as a flat list, each cell addressed by its column and row, with
 * protobuf-serialized sizes and display flags. Rows are added column by column, and cells are
 * found, ranged or replaced by position, where a spanning replacement removes the cells it covers.
 * Header text for a cell comes from the first textual cell along its column or row, and filter and
 * required-stat ids are gathered from every cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model.Helpers;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class StatsTable : ProtoObject, IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
    {
        [ProtoMember(1)]
        public int RowCount;
        [ProtoMember(2)]
        public int ColumnCount;
        [ProtoMember(3)]
        public List<StatsTableCell> Cells;
        [ProtoMember(4)]
        public bool DisplayAsTableInHud;
        [ProtoMember(5)]
        public bool ShowOnHero;

        public bool HasCellToShowIfStatisticsProhibited => Cells.Any(x => x.ShouldBeShownIfStatisticsProhibited);

        /// <summary>
        /// Appends an empty text cell for each column at rows RowCount through RowCount+count-1,
        /// then moves RowCount; e.g. 3 columns, RowCount 2, count 2 adds 6 cells in rows 2 and 3.
        /// </summary>
        public void AddRows(int count)
        {
            for (int j = 0; j < ColumnCount; j++)
            {
                for (int i = RowCount; i < count + RowCount; i++)
                {
                    Cells.Add(new StatsTableCell{Column = j, Row = i, Content = new TextCellContent()});
                }
            }

            RowCount += count;
        }

        public IEnumerable<StatsTableCell> TextCells => Cells.Where(x => x.TextContent != null && !String.IsNullOrEmpty(x.TextContent.Text));
        public IEnumerable<StatsTableCell> TextCellsSorted => TextCells.OrderBy(x => x, new StatsTableCellComparer());

        public IEnumerable<StatsTableCell> CellsSorted => Cells.OrderBy(x => x, new StatsTableCellComparer());

        public StatsTableCell GetCell(int column, int row)
        {
            return Cells.FirstOrDefault(x => x.Column == column && x.Row == row);
        }

        /// <summary>
        /// Both bounds are inclusive, so dx=0, dy=0 selects one cell; x=1, y=0, dx=0, dy=2 yields
        /// column 1, rows 0 to 2, in comparer order.
        /// </summary>
        public IEnumerable<StatsTableCell> GetCellsRange(int x, int y, int dx, int dy)
        {
            return Cells.Where(cell => x <= cell.Column && cell.Column <= x + dx && y <= cell.Row && cell.Row <= y + dy).OrderBy(cell => cell, new StatsTableCellComparer());
        }

        /// <summary>
        /// Does nothing when no cell sits at the new cell's position.
        /// </summary>
        public void ReplaceCell(StatsTableCell cell)
        {
            int index = Cells.FindIndex(x => x.Column == cell.Column && x.Row == cell.Row);
            if (index >= 0)
            {
                Cells[index] = cell;
                
                // A spanning cell covers its neighbours, so each other intersecting cell is
                // dropped; the reference check keeps the new cell itself.
                if(cell.ColumnSpan > 1 || cell.RowSpan > 1)
                    Cells.RemoveAll(x => x != cell && x.Intersects(cell));
            }
        }

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            // Distinct merges ids that several cells report.
            return Cells
                .SelectMany(x => x.GetFiltersToImport(importedItemdsIds))
                .Distinct();
        }

        public override string ToString()
        {
            return "StatsTable {" + ColumnCount + "," + RowCount + "}";
        }

        /// <summary>
        /// Looks down the cell's column starting at row 0 and takes the first textual cell whose
        /// text is not blank and not "99", with line breaks made spaces; null if none qualifies.
        /// </summary>
        public string GetColumnName(StatsTableCell cell)
        {
            var firstCell = GetCellsRange(cell.Column, 0, 0, cell.Column).OrderBy(x => x, new StatsTableCellComparer()).
                FirstOrDefault(x => x.IsTextual && !String.IsNullOrWhiteSpace(x.TextContent?.Text) && x.TextContent?.Text != "99");
            return firstCell?.TextContent?.Text?.Replace("\n", " ");
        }

        /// <summary>
        /// Same rule along the cell's row, from column 0 up to the cell's own column.
        /// </summary>
        public string GetRowName(StatsTableCell cell)
        {
            var firstCell = GetCellsRange(0, cell.Row, cell.Column, 0).OrderBy(x => x, new StatsTableCellComparer()).
                FirstOrDefault(x => x.IsTextual && !String.IsNullOrWhiteSpace(x.TextContent?.Text) && x.TextContent?.Text != "99");
            return firstCell?.TextContent?.Text?.Replace("\n", " ");
        }

        public IEnumerable<int> GetDisplayFiltersIds()
        {
            // Unlike GetFiltersToImport, ids repeated across cells are not merged.
            return Cells.SelectMany(x => x.GetDisplayFiltersIds());
        }

        public IEnumerable<RequiredStats> GetRequiredStatsToImport()
        {
            return Cells.SelectMany(x => x.GetRequiredStatsToImport());
        }
    }
}
