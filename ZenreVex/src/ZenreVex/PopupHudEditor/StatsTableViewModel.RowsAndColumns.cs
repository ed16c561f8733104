/*
 * Implements the row, column and clipboard commands of the stats-table view model: copying and
 * pasting cell styles and cell blocks, clearing and mass-cloning cells, and inserting or deleting
 * rows and columns. The editing methods run inside an UndoTransaction so that each command undoes
 * as one step, and ShiftCells records its own inverse with the undo manager. Structural edits
 * follow one order: first change the row or column count, then grow, shrink or remove the cells
 * that span the affected line, and finally move the cells beyond it with ShiftCells. The delete
 * methods compare each cell's neighbour edges before and after the change to decide which outline
 * styles go to AddStyleConstraint. PasteCells calls AddRow and AddColumn to make room, and the
 * *Execute commands work from FocusedCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver,
                                       IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        /// <summary>
        /// Applies the buffered CellStyle to every selected cell that has no SpanedIntoCell, so
        /// cells covered by a merged cell are skipped. Each cell receives its own CloneByProto
        /// result instead of the buffered instance, and an empty buffer (null) changes nothing.
        /// </summary>
        public void PasteStyleExecute()
        {
            using (new UndoTransaction(UndoRedoManager, "PasteStyle"))
            {
                var data = Buffer.GetData<CellStyle>();
                if (data != null)
                    foreach (var cell in SelectedCells.Where(cell => cell.SpanedIntoCell == null))
                        cell.ApplyStyle(data.CloneByProto());
            }
        }

        public void CopyStyleExecute()
        {
            // Puts a clone of the focused cell's style into Buffer, where PasteStyleExecute reads
            // it; FocusedCell must be set.
            Buffer.SetData(new ObjectCopierProto().Clone(FocusedCell.GetStyle()));
        }

        public void DeleteColumnExecute()
        {
            // The focused position is saved first so that focus can be restored after the column
            // is gone. Focus goes to the cell now at the same column, or to column - 1 when
            // GetCell finds nothing there, such as after deleting the last column.
            var extentionCellColumn = FocusedCell.Column;
            int row = FocusedCell.Row;
            DeleteColumn(FocusedCell.Column);
            StatsTableCellViewModel focus = GetCell(extentionCellColumn, row) ?? GetCell(extentionCellColumn - 1, row);
            if (focus != null)
                focus.IsFocused = true;
        }

        public void DeleteRowExecute()
        {
            // With no focused cell there is no row to delete, so the command does nothing.
            if (FocusedCell == null)
                return;
            int extentionCellColumn = FocusedCell.Column;
            int row = FocusedCell.Row;
            DeleteRow(FocusedCell.Row);
            // Same focus rule as DeleteColumnExecute, but it falls back one row up: for example,
            // deleting the last row 4 at column 2 moves focus to (2, 3).
            StatsTableCellViewModel focus = GetCell(extentionCellColumn, row) ?? GetCell(extentionCellColumn, row - 1);
            if (focus != null)
                focus.IsFocused = true;
        }

        public void MassCloneExecute()
        {
            // Only distinct filter ids reach the dialog, and a null result means the user
            // cancelled, so no transaction is opened.
            var dlgResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(GetSelectedFilterIds().Distinct().ToList());
            if (dlgResult == null)
                return;

            using(new UndoTransaction(UndoRedoManager, "Mass Clone"))
            {
                var massCloneHelper = new ZenreVex.PopupHudEditor.MassCloneHelper();
                massCloneHelper.CloneSelectedCellsInserted(this, dlgResult);
            }
        }

        public void ClearCells(IEnumerable<StatsTableCellViewModel> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "Clear cells"))
            {
                cells.ForEach(cell => cell.Clear());
            }
        }

        /// <summary>
        /// Min throws on an empty list, so at least one cell is required. The cells are rebased so
        /// the top-left of the selection becomes (0, 0): cells at (3, 2) and (4, 3) become (0, 0)
        /// and (1, 1), and the offsets 3 and 2 travel with the buffered data alongside the cut flag
        /// and this table.
        /// </summary>
        public void CopyCells(IList<StatsTableCellViewModel> cells, bool toCut = false)
        {
            var minColumn = cells.Min(x => x.Column);
            var minRow = cells.Min(x => x.Row);
            var cellsToCopy = cells.Select(x => x.Cell).ToList();
            cellsToCopy.ForEach(x => x.Column -= minColumn);
            cellsToCopy.ForEach(x => x.Row -= minRow);
            Buffer.SetData(new CopyStatsTableCellsData(cellsToCopy, toCut, this, minColumn, minRow));
        }

        public void PasteCells(IList<StatsTableCell> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "Paste cells"))
            {
                // Cells come rebased from CopyCells, so the maximum column and row are the block's
                // width and height minus one. For example, a 2×3 block gives 1 and 2; pasted at
                // focus (4, 5), it ends at column 5 and row 7.
                var cellsColumns = cells.Max(x => x.Column);
                var cellsRows = cells.Max(x => x.Row);
                int toInsertColumn = FocusedCell.Column;
                int toInsertRow = FocusedCell.Row;
                int lastColumn = toInsertColumn + cellsColumns;
                int lastRow = toInsertRow + cellsRows;
                // Rows in the target range that IsCellsDefault does not report as default are
                // pushed down by inserting a fresh row at i. The i <= RowsCount check keeps the
                // call inside AddRow's allowed range, which would otherwise throw.
                for (int i = toInsertRow; i <= lastRow; i++)
                    if (!IsCellsDefault(toInsertColumn, i, lastColumn, i) && i <= RowsCount)
                        AddRow(i);

                // Rows and then columns are appended until the last target index exists. With the
                // example above, RowsCount must reach 8 and ColumnsCount must reach 6.
                while (lastRow + 1 > RowsCount)
                    AddRow(RowsCount - 1);

                while (lastColumn + 1 > ColumnsCount)
                    AddColumn(ColumnsCount - 1);
                
                foreach (var cell in cells)
                {
                    var cellVm = new StatsTableCellViewModel(this, cell.CloneByProto(), UndoRedoManager, false);
                    cellVm.Column += toInsertColumn;
                    cellVm.Row += toInsertRow;
                    // A single cell replaces whatever cell sits at its target. A spanning cell
                    // instead removes the cells that start above and to the left of its top-left
                    // corner and reach across it, before the pasted cell is added.
                    if (cellVm.ColumnSpan == 1 && cellVm.RowSpan == 1)
                        RemoveCell(GetCell(cellVm.Column, cellVm.Row));
                    else
                        Cells.Where(x => x.Column < cellVm.Column && x.Column + x.ColumnSpan > cellVm.Column &&
                                        x.Row < cellVm.Row && x.Row + x.RowSpan > cellVm.Row).ToList().ForEach(RemoveCell);
                    AddCell(cellVm, true);
                }
            }
        }

        /// <summary>
        /// Inserts an empty column at index in one undo step. Cells at or beyond the index are
        /// first shifted right. Each row then either widens a cell that spans across the index or
        /// gets a new text cell at (index, row).
        /// </summary>
        public void AddColumn(int index)
        {
            var input = new { index };
            using (new UndoTransaction(UndoRedoManager, "Add column"))
            {
                SetColumnsCount(ColumnsCount + 1);
                ShiftCells(input.index, 0, 1, 0);
                //extended cells
                var cells = Cells.Where(x => x.Column < input.index && x.Column + x.ColumnSpan - 1 >= input.index).ToList();
                var extentedCellsRow = new List<StatsTableCellViewModel>();
                for (int row = 0; row < RowsCount; row++)
                {
                    var extendedCell = cells.FirstOrDefault(x => x.Row == row);
                    // The list makes sure a straddling cell widens only once, however many rows it
                    // is visited for.
                    if (extendedCell != null && !extentedCellsRow.Contains(extendedCell))
                    {
                        extendedCell.IncrementColumnSpan(1);
                        extentedCellsRow.Add(extendedCell);
                    }
                    else if (extendedCell == null)
                        AddCell(new StatsTableCellViewModel(this, new StatsTableCell(input.index, row, new TextCellContent()), UndoRedoManager, false), true);
                }
            }
        }

        /// <summary>
        /// Removes one column in four steps: shrink the count, move wide cells past the index left,
        /// fix every cell reaching past the index, then shift the remaining cells left.
        /// </summary>
        public void DeleteColumn(int index)
        {
            var input = new { index };
            using (new UndoTransaction(UndoRedoManager, "Delete column"))
            {
                SetColumnsCount(ColumnsCount - 1);
                GetWideCells().Where(x => x.Column > input.index).ForEach(StatsTableCellViewModel.MoveLeft);
                UndoRedoManager.Push(x => x.ApplyStyleRestrictionsForAll(), this, "");
                Cells.Where(x => x.Column + x.ColumnSpan > input.index).ToList().ForEach(cell =>
                {
                    // These are the right edge of the left neighbour and the start column of the
                    // right neighbour before the change. They are compared with the values after
                    // the change to see whether this cell's border moved.
                    int prevLeft = cell.belongsToCell.GetLeftCell().Column + cell.belongsToCell.GetLeftCell().ColumnSpan;
                    int prevRight = cell.belongsToCell.GetRightCell().Column;

                    // Only cells that cover the deleted column change shape. A single-width cell
                    // disappears; a wider cell loses one column.
                    if (cell.Column <= input.index && cell.Column + cell.ColumnSpan > input.index)
                    {
                        if (cell.ColumnSpan == 1)
                            RemoveCell(cell);
                        else
                        {
                            cell.IncrementColumnSpan(-1);
                            StatsTableCellViewModel additionalCell = null;
                            if (RowsCount > 0)
                                additionalCell = cell.belongsToCell.GetItemAt(cell.Column + 1, cell.Row);
                            if (additionalCell != null)
                            {
                                // The cell at the next column takes this cell's position and loses
                                // one column of span.
                                additionalCell.MoveToColumn(cell.Column);
                                additionalCell.IncrementColumnSpan(-1);
                            }
                            else
                                cell.MoveToColumn(cell.Column + 1);
                        }
                    }

                    int newLeft = cell.belongsToCell.GetLeftCell().Column + cell.belongsToCell.GetLeftCell().ColumnSpan;
                    int newRight = cell.belongsToCell.GetRightCell().Column;

                    // The current outline style is passed as a constraint only when the matching
                    // neighbour edge moved (and the left edge isn't column 0). Otherwise null is
                    // passed.
                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineLeftStyleProperty,
                                            newLeft > 0 && newLeft != prevLeft ? cell.belongsToCell.OutlineLeftStyle : null);

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineRightStyleProperty,
                                            newLeft <= ColumnsCount && newRight != prevRight ? cell.belongsToCell.OutlineRightStyle : null);
                });

                // Moves every cell right of the deleted column one step left.
                ShiftCells(input.index + 1, 0, -1, 0);
            }
        }

        public void DeleteColumns(List<int> indexes)
        {
            // indexes[0] and maxColumn bound the block of deleted columns in the first phase,
            // before the list is sorted.
            var input = new { indexes }; int count = input.indexes.Count; int maxColumn = input.indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Columns"))
            {
                SetColumnsCount(ColumnsCount - count);

                //1
                Cells.Where(x => x.Column >= input.indexes[0] && x.Column + x.ColumnSpan > maxColumn + 1).ToList().ForEach(cell =>
                {
                    int prevLeft = 0;
                    // Fixed bounds replace the neighbour lookup used in DeleteColumn. As a result,
                    // the left constraint depends only on newLeft > 0, and the right one on
                    // newRight differing from MaxColumnRowValue + 1.
                    int prevRight = StatsTableCell.MaxColumnRowValue + 1;

                    if (cell.Column >= input.indexes[0] && cell.Column + cell.ColumnSpan > maxColumn)
                    {
                        // newWidth counts the columns the cell keeps outside the block. For
                        // example, with block 2–3 and a cell at column 2 with span 4 (2–5),
                        // newWidth = 0 + (2 + 4 - 3 - 1) = 2 and offset = 4 - 2 - 0 = 2. A cell
                        // wholly right of the block gets offset 0 and is left unchanged.
                        int newWidth = Math.Max(input.indexes[0] - cell.Column, 0) + Math.Max(cell.Column + cell.ColumnSpan - maxColumn - 1, 0);
                        if (newWidth > 0)
                        {
                            int offset = Math.Max(cell.ColumnSpan - newWidth - Math.Max(input.indexes[0] - cell.Column, 0), 0);
                            // The cell sheds one column per pass, either by passing its position
                            // to the neighbour at column + 1 or by MergeRight when there is none.
                            for (int i = 0; i < offset; i++)
                            {
                                StatsTableCellViewModel additionalCell = cell.belongsToCell.GetItemAt(cell.Column + 1, cell.Row);
                                if (additionalCell != null)
                                {
                                    additionalCell.MoveToColumn(cell.Column);
                                    additionalCell.IncrementColumnSpan(-1);
                                }
                                else
                                    StatsTableCellViewModel.MergeRight(cell);
                            }
                        }
                        else RemoveCell(cell);
                    }

                    int newLeft = cell.belongsToCell.GetLeftCell().Column + cell.belongsToCell.GetLeftCell().ColumnSpan;
                    int newRight = cell.belongsToCell.GetRightCell().Column;

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineLeftStyleProperty,
                                           newLeft > 0 && newLeft != prevLeft ? cell.belongsToCell.OutlineLeftStyle : null);

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineRightStyleProperty,
                                              newLeft <= ColumnsCount && newRight != prevRight ? cell.belongsToCell.OutlineRightStyle : null);
                });

                //2
                input.indexes.SortBy(x => x);
                IEnumerable<StatsTableCellViewModel> wide = GetWideCells();
                // After sorting in ascending order, wide cells at or past each deleted column move
                // left once per column.
                for (int i = 0; i < input.indexes.Count; i++)
                {
                    int index = input.indexes[i];

                    wide.Where(x => x.Column >= index).ForEach(StatsTableCellViewModel.MoveLeft);
                }

                // One left shift per deleted column, each starting just after that column.
                input.indexes.ForEach(column => ShiftCells(column + 1, 0, -1, 0));
            }
        }

        public void AddRow(int index)
        {
            var input = new { index };
            // index may equal RowsCount, which appends a row; anything larger throws before any
            // undo step is opened.
            if (input.index > RowsCount)
                throw new InvalidOperationException($"Trying to add row with {nameof(input.index)} = {input.index} into table with RowCount = {RowsCount}");
            using (new UndoTransaction(UndoRedoManager, "Add row"))
            {
                SetRowsCount(RowsCount + 1);
                //2
                ShiftCells(0, input.index, 0, 1);
                //1
                var cells = Cells.Where(x => x.Row < input.index && x.Row + x.RowSpan - 1 >= input.index).ToList();
                var extentedCellsCols = new List<StatsTableCellViewModel>();
                for (int col = 0; col < ColumnsCount; col++)
                {
                    var extendedCell = cells.FirstOrDefault(x => x.Column == col);
                    if (extendedCell != null && !extentedCellsCols.Contains(extendedCell))
                    {
                        extendedCell.IncrementRowSpan(1);
                        extentedCellsCols.Add(extendedCell);
                    }
                    else if (extendedCell == null)
                        AddCell(new StatsTableCellViewModel(this, new StatsTableCell(col, input.index, new TextCellContent()), UndoRedoManager, false), true);
                }
            }
        }

        /// <summary>
        /// Row counterpart of DeleteColumn, with the same step order, using MoveUp and the top and
        /// bottom outline styles.
        /// </summary>
        public void DeleteRow(int index)
        {
            var input = new { index };
            using (new UndoTransaction(UndoRedoManager, "Delete row"))
            {
                SetRowsCount(RowsCount - 1);
                GetWideCells().Where(x => x.Row > input.index).ForEach(StatsTableCellViewModel.MoveUp);
                UndoRedoManager.Push(x => x.ApplyStyleRestrictionsForAll(), this, "");
                //2
                Cells.Where(x => x.Row + x.RowSpan > input.index).ToList().ForEach(cell =>
                {
                    int prevUp = cell.belongsToCell.GetUpCell().Row + cell.belongsToCell.GetUpCell().RowSpan;
                    int prevDown = cell.belongsToCell.GetDownCell().Row;

                    if (cell.Row <= input.index && cell.Row + cell.RowSpan > input.index)
                    {
                        if (cell.RowSpan == 1)
                            RemoveCell(cell);
                        else
                        {
                            cell.IncrementRowSpan(-1);
                            StatsTableCellViewModel additionalCell = null;
                            if (ColumnsCount > 0)
                                additionalCell = cell.belongsToCell.GetItemAt(cell.Column, cell.Row + 1);
                            if (additionalCell != null)
                            {
                                additionalCell.MoveToRow(cell.Row);
                                additionalCell.IncrementRowSpan(-1);
                            }
                            else
                                cell.MoveToRow(cell.Row + 1);
                        }
                    }

                    int newUp = cell.belongsToCell.GetUpCell().Row + cell.belongsToCell.GetUpCell().RowSpan;
                    int newDown = cell.belongsToCell.GetDownCell().Row;

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineTopStyleProperty,
                                            newUp > 0 && newUp != prevUp ? cell.belongsToCell.OutlineTopStyle : null);

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineBottomStyleProperty,
                                            newUp <= RowsCount && newDown != prevDown ? cell.belongsToCell.OutlineBottomStyle : null);
                });

                //1
                ShiftCells(0, input.index + 1, 0, -1);
            }
        }

        public void DeleteRows(List<int> indexes)
        {
            // As in DeleteColumns, indexes[0] and maxRow bound the deleted block during the first
            // phase.
            var input = new { indexes }; int count = input.indexes.Count; int maxRow = input.indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Rows"))
            {
                SetRowsCount(RowsCount - count);

                //1
                Cells.Where(x => x.Row >= input.indexes[0] && x.Row + x.RowSpan > maxRow + 1).ToList().ForEach(cell =>
                {
                    int prevUp = 0;
                    int prevDown = StatsTableCell.MaxColumnRowValue + 1;

                    if (cell.Row >= input.indexes[0] && cell.Row + cell.RowSpan > maxRow)
                    {
                        // Rows kept outside the block. For example, with block 1–2 and a cell at
                        // row 1 with span 3, newHeigth = 0 + (1 + 3 - 2 - 1) = 1 and offset = 3 -
                        // 1 = 2, so it sheds two rows through the cell below or MergeDown.
                        int newHeigth = Math.Max(input.indexes[0] - cell.Row, 0) + Math.Max(cell.Row + cell.RowSpan - maxRow - 1, 0);
                        if (newHeigth > 0)
                        {
                            int offset = Math.Max(cell.RowSpan - newHeigth - Math.Max(input.indexes[0] - cell.Row, 0), 0);
                            for (int i = 0; i < offset; i++)
                            {
                                StatsTableCellViewModel additionalCell = cell.belongsToCell.GetItemAt(cell.Column, cell.Row + 1);
                                if (additionalCell != null)
                                {
                                    additionalCell.MoveToRow(cell.Row);
                                    additionalCell.IncrementRowSpan(-1);
                                }
                                else
                                    StatsTableCellViewModel.MergeDown(cell);
                            }
                        }
                        else RemoveCell(cell);
                    }
                    int newUp = cell.belongsToCell.GetUpCell().Row + cell.belongsToCell.GetUpCell().RowSpan;
                    int newDown = cell.belongsToCell.GetDownCell().Row;

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineTopStyleProperty,
                        newUp > 0 && newUp != prevUp ? cell.belongsToCell.OutlineTopStyle : null);

                    cell.belongsToCell.AddStyleConstraint(StatsTableCell.OutlineBottomStyleProperty,
                        newUp <= RowsCount && newDown != prevDown ? cell.belongsToCell.OutlineBottomStyle : null);
                });

                //2
                input.indexes.SortBy(x => x);
                IEnumerable<StatsTableCellViewModel> wide = GetWideCells();
                for (int i = 0; i < input.indexes.Count; i++)
                {
                    var index = input.indexes[i];

                    wide.Where(x => x.Row >= index).ForEach(StatsTableCellViewModel.MoveUp);
                }

                // Shifts once per deleted row, each shift starting just below that row.
                input.indexes.ForEach(row => ShiftCells(0, row + 1, 0, -1));
            }
        }

        /// <summary>
        /// Moves every cell whose column and row are both at least the start values by (dx, dy).
        /// For example, ShiftCells(0, 3, 0, 1) moves rows 3 and below down one.
        /// </summary>
        public void ShiftCells(int startColumn, int startRow, int dx, int dy)
        {
            var input = new { startColumn, dx, startRow, dy };
            // The inverse shift is recorded first, so undoing the enclosing transaction moves the
            // cells back by (-dx, -dy).
            UndoRedoManager.Push(x => x.ShiftCells(input.startColumn, input.startRow, -input.dx, -input.dy), this, "");

            //1
            foreach (StatsTableCellViewModel cell in Cells
                                                        .Where(x => x.Column >= input.startColumn && x.Row >= input.startRow))
            {
                cell.Column += input.dx;
                cell.Row += input.dy;
            }
        }
    }
}
