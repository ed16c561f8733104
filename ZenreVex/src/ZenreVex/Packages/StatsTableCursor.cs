/*
 * A cursor over a StatsTable that keeps one current cell and moves it by offsets, by absolute
 * coordinates, by text match or by searching for row and column titles, then reads the filter or
 * expression stat stored in that cell. Every movement method returns the same cursor, so calls
 * chain, e.g. To("Total").Down().RightTo99(). Table must be assigned before any move. Moves that
 * find no cell throw InvalidOperationException. X and Y read 0 while no cell is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Model.Helpers;

namespace ZenreVex.Packages
{
    public class StatsTableCursor
    {
        public StatsTable Table;
        public StatsTableCell Cell;

        public int X
        {
            get => Cell?.Column ?? 0;
            set
            {
                // The move keeps the current Y. Cell is overwritten before the null check, so a
                // failed move leaves the cursor with no cell, and X and Y then both read 0.
                Cell = Table.GetCell(value, Y);
                if (Cell == null)
                {
                    throw new InvalidOperationException($"Can't set cursor to an empty cell {value}; {Y}");
                }
            }
        }

        public int Y
        {
            get => Cell?.Row ?? 0;
            set
            {
                // Mirrors the X setter: the move keeps the current X, and a failed move also
                // leaves Cell null.
                Cell = Table.GetCell(X, value);
                if (Cell == null)
                {
                    throw new InvalidOperationException($"Can't set cursor to a non existing cell {X}; {value}");
                }
            }
        }

        public StatsTableCursor To(StatsTableCell cell)
        {
            if (cell is null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            // Takes the given cell as is, without looking it up in Table, so the cursor can point
            // at any cell object passed in.
            Cell = cell;
            return this;
        }

        public StatsTableCursor To(int x, int y)
        {
            Cell = Table.GetCell(x, y);
            if(Cell == null)
            {
                throw new InvalidOperationException($"Can't set cursor to a non existing cell {x}; {y}");
            }
            return this;
        }

        public StatsTableCursor To(string cellText, bool ignoreCase = true)
        {
            // If no cell matches, First itself throws InvalidOperationException before the check
            // below. When several cells match, the earliest in TextCellsSorted order is taken.
            Cell = Table.TextCellsSorted.First(x => CompareCellText(cellText, x.TextContent.Text, ignoreCase));
            if (Cell == null)
            {
                throw new InvalidOperationException($"Can't set cursor to a non existing cell. {nameof(cellText)}={cellText}");
            }
            return this;
        }

        /// <summary>
        /// Two nulls count as equal, and a single null never matches. Otherwise newlines become
        /// spaces and both ends are trimmed, so "Total\nsales " equals "total sales" when case is
        /// ignored.
        /// </summary>
        public static bool CompareCellText(string text1, string text2, bool ignoreCase = true)
        {
            if (text1 == null && text2 == null)
            {
                return true;
            } 
            else if(text1 == null && text2 != null)
            {
                return false;
            } 
            else if (text1 != null && text2 == null)
            {
                return false;
            }
            
            return ignoreCase ?
                text1.Replace("\n", " ").Trim().ToLower() == text2.Replace("\n", " ").Trim().ToLower() :
                text1.Replace("\n", " ").Trim() == text2.Replace("\n", " ").Trim();
        }

        public StatsTableCursor Down(int dy = 1)
        {
            // Goes through the Y setter, so a negative dy moves up and landing on a missing cell
            // throws.
            Y += dy;
            return this;
        }

        public StatsTableCursor Up(int dy = 1)
        {
            Y -= dy;
            return this;
        }

        public StatsTableCursor Right(int dx = 1)
        {
            X += dx;
            return this;
        }

        public StatsTableCursor Left(int dx = 1)
        {
            X -= dx;
            return this;
        }

        public StatsTableCursor RightTo99()
        {
            // Looks along the current row, starting one column to the right, for a textual cell
            // whose trimmed text is exactly "99", and moves to the first such cell returned.
            var cell = Table.GetCellsRange(X + 1, Y, Table.ColumnCount - X - 2, 0)
                .FirstOrDefault(x => x.IsTextual && x.TextContent.Text?.Trim() == "99");
            if (cell == null)
            {
                throw new InvalidOperationException($"99 cell not found to the right from {X}, {Y} ({Cell})");
            }
            To(cell);
            return this;
        }

        public StatsTableCursor DownTo99()
        {
            // Same search as RightTo99, but down the current column starting one row below.
            var cell = Table.GetCellsRange(X, Y + 1, 0, Table.RowCount - Y - 2)
                .FirstOrDefault(x => x.IsTextual && x.TextContent.Text?.Trim() == "99");
            if(cell == null)
            {
                throw new InvalidOperationException($"99 cell not found to the down to {X}, {Y} ({Cell})");
            }
            To(cell);
            return this;
        }

        public IEnumerable<StatsTableCell> GetCellsRange(int dx, int dy)
        {
            // Unlike Table.GetCellsRange, the result is ordered with StatsTableCellComparer and
            // starts at the cursor's own coordinates.
            return Table.GetCellsRange(X, Y, dx, dy)
                .OrderBy(x => x, new StatsTableCellComparer());
        }

        public IEnumerable<StatsTableCell> GetLeftCells()
        {
            // Returns cells of the current row from column 0 up to X, nearest column first.
            return Table.GetCellsRange(0, Y, X, 0)
                .OrderByDescending(x => x.Column);
        }

        public StatsTableCell GetCell(int dx, int dy)
        {
            // Reads a cell relative to the cursor without moving it. Callers should expect null,
            // as the null checks on Table.GetCell elsewhere in this class do.
            return Table.GetCell(X + dx, Y + dy);
        }

        public StatsTableCursor ToColumnStart()
        {
            To(X, 0);
            return this;
        }

        public StatsTableCursor ToRowStart()
        {
            To(0, Y);
            return this;
        }

        public StatsTableCursor ToLocalColumnStart()
        {
            StatsTableCell cell = null;
            // Walks upward from the row above and stops at the first textual cell in the same
            // column. For example, from row 5 with numeric cells in rows 4 and 3 and text in row
            // 2, it lands on row 2.
            for (int currY = Y - 1; currY >= 0; currY--)
            {
                cell = Table.GetCell(X, currY);
                if (cell == null)
                {
                    continue;
                }

                if (cell.IsTextual)
                {
                    To(cell);
                    return this;
                }
            }
            // When no textual cell is found, the last cell read is the one in row 0, so the cursor
            // ends at the column's top. If that cell is missing, To throws ArgumentNullException.
            To(cell ?? Table.GetCell(X, 0));
            return this;
        }

        public StatsTableCursor ToRowUp(string rowName)
        {
            StatsTableCell cell = null;
            for (int currY = Y - 1; currY >= 0; currY--)
            {
                cell = Table.GetCell(X, currY);
                if (cell == null)
                {
                    continue;
                }

                // A row qualifies when any cell from column 0 to X carries the title. Rows with no
                // cell in the current column are skipped before this check, and the nearest
                // qualifying row above wins.
                if(Table.GetCellsRange(0, currY, X, 0).Any(x => CompareCellText(rowName, x.TextContent?.Text, true)))
                {
                    To(cell);
                    return this;
                }
            }

            throw new InvalidOperationException($"Can't find row with title {rowName} upper then {Y}");
        }

        public StatsTableCursor ToRowDown(string rowName)
        {
            StatsTableCell cell = null;
            // Same search as ToRowUp, but downward, and it stops at the last row.
            for (int currY = Y + 1; currY < Table.RowCount; currY++)
            {
                cell = Table.GetCell(X, currY);
                if (cell == null)
                {
                    continue;
                }

                var cells = Table.GetCellsRange(0, currY, X, 0).OrderBy(x => x, new StatsTableCellComparer());
                if (!cells.Any(x => CompareCellText(rowName, x.TextContent?.Text, true)))
                {
                    continue;
                }

                To(cell);
                return this;
            }

            throw new InvalidOperationException($"Can't find row with title {rowName} down to {Y}");
        }

        public StatsTableCursor ToColumnRight(string columnName)
        {
            StatsTableCell cell = null;
            // Scans columns to the right of the cursor. A column qualifies when one of its cells
            // from row 0 down to Y carries the title, and the cursor lands on that column in the
            // current row.
            for (int currX = X + 1; currX < Table.ColumnCount; currX++)
            {
                cell = Table.GetCell(currX, Y);
                if (cell == null)
                {
                    continue;
                }

                var cells = Table.GetCellsRange(currX, 0, 0, Y).OrderBy(x => x, new StatsTableCellComparer());
                if (!cells.Any(x => CompareCellText(columnName, x.TextContent?.Text, true)))
                {
                    continue;
                }

                To(cell);
                return this;
            }

            throw new InvalidOperationException($"Can't find row with title {columnName} righter then {Cell}");
        }

        public Filter RetrieveStatOrThrow()
        {
            // A null Cell yields no id and so takes the throwing branch. The message includes the
            // cell and its column and row names to help locate the table position.
            int? cellFilterId = Cell?.ContentFilterId;
            if (!cellFilterId.HasValue)
            {
                throw new InvalidOperationException($"No filter in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
            }
            cellFilterId = Cell.ContentFilterId;
            // The stored id is resolved through the GetFilter extension on int.
            return cellFilterId.Value.GetFilter();
        }

        public ExpressionStat RetrieveExpressionStatOrThrow()
        {
            int? cellFilterId = Cell?.ContentExpressionStatId;
            if (!cellFilterId.HasValue)
            {
                throw new InvalidOperationException($"No expression stat in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
            }
            cellFilterId = Cell.ContentExpressionStatId;
            // Resolved through GetEntityOrThrow, which is named to throw when no ExpressionStat
            // has that id.
            return cellFilterId.Value.GetEntityOrThrow<ExpressionStat>();
        }
    }
}
