/*
 * Manages the grid of cell view models for a stats table: inserting, removing, merging, unmerging,
 * finding and selecting cells, adjusting padding on resize, and setting undoable column and row
 * counts. InsertCell and RemoveCell mirror each other: they attach or detach the same six event
 * handlers, and each can push the opposite call to the undo manager, so undoing one replays the
 * other. MergeCells and UnmergeCells wrap their span changes and cell removals and insertions in
 * one undo transaction. Cells are looked up by their anchor Column and Row, and spans extend a
 * cell right and down from that anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<Model.StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        #region Manage cells

        public StatsTableCellViewModel AddCell(StatsTableCellViewModel cell, bool pushUndo = true)
        {
            // Appending uses Cells.Count as the index, which InsertCell accepts as the end
            // position.
            return InsertCell(Cells.Count, cell, pushUndo);
        }

        public StatsTableCellViewModel InsertCell(int index, StatsTableCellViewModel cell, bool pushUndo = true)
        {
            // An index outside 0..Count leaves the collection unchanged: the cell is returned with
            // no handlers attached, no Parent set and no undo entry.
            if (Cells.Count >= index && index >= 0)
            {
                if (pushUndo)
                {
                    // The undo entry removes the same cell instance. When that undo runs,
                    // RemoveCell pushes an insert in turn.
                    UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(viewModel => viewModel.RemoveCell(cell)), this);
                }

                cell.GotFocus += Cell_IsFocusedChanged;

                cell.LostFocus += Cell_IsClosedChanged;

                cell.Selected += Cell_IsSelectedChanged;
                cell.Unselected += Cell_IsSelectedChanged;

                cell.DisplayOptionsChanged += cell_OnDisplayOptionsChanged;

                cell.IsHighLightedChanged += HighlightCell;
                
                
                Cells.Insert(index, cell);
                cell.Parent = this;
                CellAdded?.Invoke(cell);
            }
            
            return cell;
        }

        /// <summary>
        /// Replaces a spanned cell with fresh single cells at every covered position whose column
        /// exceeds maxRemovingColumn or whose row exceeds maxRemovingRow, then removes it. Example:
        /// a 2x2 cell at (1,1) with limits (1,1) gets new cells at (1,2), (2,1) and (2,2) but not
        /// at (1,1). A 1x1 cell is only removed, and an empty list is returned.
        /// </summary>
        public List<StatsTableCellViewModel> RemoveCellConsiderSpan(
            StatsTableCellViewModel cellToRemove, int maxRemovingColumn, int maxRemovingRow)
        {
            var newCells = new List<StatsTableCellViewModel>();
                if (cellToRemove.ColumnSpan == 1 && cellToRemove.RowSpan == 1)
                {
                    RemoveCell(cellToRemove);
                    return newCells;
                }

                for (var column = cellToRemove.Column; column <= cellToRemove.Column + cellToRemove.ColumnSpan - 1; column++)
                {
                    for (int row = cellToRemove.Row; row <= cellToRemove.Row + cellToRemove.RowSpan - 1; row++)
                    {
                        if (column > maxRemovingColumn || row > maxRemovingRow)
                        {
                            // Each filler cell is appended through AddCell, so it also gets its
                            // own undo entry.
                            newCells.Add(AddCell(CreateNewCell(column, row)));
                        }
                }
                }

                RemoveCell(cellToRemove);
            
            return newCells;
    }


        public void RemoveCell(StatsTableCellViewModel cell)
        {
            if (cell == null)
                return;

            // The position is captured before removal so that undo can reinsert the cell at the
            // same index. For a cell not in Cells this is -1, and InsertCell ignores that index.
            int index = Cells.IndexOf(cell);

            // Raised while the cell is still in Cells.
            PreviewCellDeleted?.Invoke(cell);
            // The cell is deselected before its selection handlers are detached, so any event this
            // raises still reaches this table.
            cell.IsSelected = false;
            Cells.Remove(cell);

            cell.GotFocus -= Cell_IsFocusedChanged;

            cell.LostFocus -= Cell_IsClosedChanged;

            cell.Selected -= Cell_IsSelectedChanged;
            cell.Unselected -= Cell_IsSelectedChanged;

            cell.DisplayOptionsChanged -= cell_OnDisplayOptionsChanged;

            cell.IsHighLightedChanged -= HighlightCell;

            HighlightedCells.RemoveIfExists(cell);
            m_cellsUnderDropZone.RemoveIfExists(cell);

            // Unlike InsertCell, RemoveCell always records an undo entry.
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(viewModel => viewModel.InsertCell(index, cell)), this);

            CellRemoved?.Invoke(cell);
        }

        public StatsTableCellViewModel MergeCells(List<StatsTableCellViewModel> cells)
        {
            // The top-left and bottom-right cells are picked by the smallest and largest
            // Column+Row sum.
            var topLeftCell = cells.WithMinValue(cell => cell.Column + cell.Row);

            if (IsCellsMakeRectangle(cells))
            {
                using (new Common.UndoRedo.Zenmenia.UndoTransaction(UndoRedoManager, "Merge cells"))
                {
                    var bottomRightCell = cells.WithMaxValue(cell => cell.Column + cell.Row);

                    // Spans reach the far edge of the bottom-right cell. Example: top-left at
                    // (1,1) and a 1x1 bottom-right at (2,3) give a column span of 2+1-1-1+1=2 and
                    // a row span of 3+1-1-1+1=3.
                    topLeftCell.SetColumnSpan(bottomRightCell.Column + bottomRightCell.ColumnSpan - 1 - topLeftCell.Column + 1);
                    topLeftCell.SetRownSpan(bottomRightCell.Row + bottomRightCell.RowSpan - 1 - topLeftCell.Row + 1);

                    // If the cells are not a rectangle, nothing is changed, but the top-left cell
                    // is still returned.
                    cells.Where(cell => cell != topLeftCell).ForEach(RemoveCell);
                }
            }

            return topLeftCell;
        }

        public List<StatsTableCellViewModel> UnmergeCells(IList<StatsTableCellViewModel> cells)
        {
            using (new Common.UndoRedo.Zenmenia.UndoTransaction(UndoRedoManager, "UnmergeCells"))
            {
                var resultCells = new List<StatsTableCellViewModel>();

                // Only merged cells are processed; others are skipped and left out of the result.
                foreach (StatsTableCellViewModel cell in cells.Where(cell => cell.IsMergedCell || cell.IsMergedHeroCell))
                {
                    // Passing the cell's own position as the limits fills every covered position
                    // except its anchor, and the merged cell is removed.
                    resultCells.AddRange(RemoveCellConsiderSpan(cell, cell.Column, cell.Row));

                    cell.SetColumnSpan(1);
                    cell.SetRownSpan(1);
                    // The same instance is reinserted as a 1x1 cell at a position estimated from
                    // the current Cells order.
                    InsertCell(GetEstimatedCellIndex(cell.Column, cell.Row), cell);
                    resultCells.Add(cell);
                }
                return resultCells;
            }
        }
        #endregion

        #region Other functions

        /// <summary>
        /// Returns the index just after the cell in the same column whose span ends directly above
        /// the given row. For row 0, it returns the index after a cell one column to the left whose
        /// span ends past RowsCount. Otherwise it returns the end. Example: a cell at column 2, row
        /// 0, spanning 3 rows at index 4 gives 5 for (2,3).
        /// </summary>
        public int GetEstimatedCellIndex(int column, int row)
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                if (column == cell.Column && row == cell.Row + cell.RowSpan)
                {
                    return i + 1;
                }

                if (row == 0 && cell.Row + cell.RowSpan > RowsCount && column == cell.Column + 1)
                {
                    return i + 1;
                }
            }

            return Cells.Count;
        }

        public StatsTableCellViewModel GetCell(int column, int row)
        {
            // Only anchors match, so a position covered by another cell's span yields null.
            return Cells.FirstOrDefault(cell => cell.Column == column && cell.Row == row);
        }
        
        public StatsTableCellViewModel ReplaceCell(StatsTableCellViewModel cell)
        {
            // Every cell anchored inside the new cell's rectangle is removed first; the new cell
            // is then appended at the end.
            GetCells(new IntRect(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan)).ToList().ForEach(RemoveCell);

            AddCell(cell);
            return cell;
        }
        
        #region Cell selection

        public void SelectCell(int column, int row, bool toSelect = true)
        {
            SelectCell(GetCell(column, row), toSelect);
        }

        public void SelectCell(StatsTableCellViewModel cell, bool toSelect = true)
        {
            cell.IsSelected = toSelect;
        }

        public void SelectCells(int minColumn, int minRow, int maxColumn, int maxRow, bool toSelect = true)
        {
            GetCells(minColumn, minRow, maxColumn, maxRow).ToList().ForEach(c => c.IsSelected = toSelect);
        }

        public IEnumerable<StatsTableCellViewModel> GetCells(IntRect bounds)
        {
            // Right and Bottom are reduced by one to make them the inclusive maxima that the
            // overload below expects.
            return GetCells(bounds.X, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
        }

        public IEnumerable<StatsTableCellViewModel> GetCells(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            // All four bounds are inclusive and are tested against anchors only.
            return Cells.Where(c => c.Column >= minColumn && c.Row >= minRow && c.Row <= maxRow && c.Column <= maxColumn);
        }
        
        public void UnselectAllCells()
        {
            // A copied list is iterated, then SelectedCells is cleared explicitly.
            SelectedCells.ToList().ForEach(c => c.IsSelected = false);
            SelectedCells.Clear();
        }

        #endregion

        #endregion

        public void OnSizeChanged(double widthDelta, double heightDelta)
        {
            foreach (StatsTableCellViewModel cell in Cells)
            {
                // Each cell absorbs a share of the size change on all four sides. Example: a
                // widthDelta of 20 with 4 columns passes -20/2/4 = -2.5 for left and right. A
                // padding that would not be positive is not applied.
                var padding = cell.Padding.Shift(-widthDelta / 2.0 / ColumnsCount, -heightDelta / 2.0 / RowsCount, -widthDelta / 2.0 / ColumnsCount, -heightDelta / 2.0 / RowsCount);
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }

        public void OnWidthChanged(double widthDelta, Directions draggingSide)
        {
            foreach (StatsTableCellViewModel cell in Cells)
            {
                // Only the side being dragged is shifted. The other horizontal side and the
                // vertical sides receive 0.
                var padding = cell.Padding.Shift((draggingSide == Directions.Left) ? -widthDelta / 2.0 / ColumnsCount : 0.0, 0.0, (draggingSide == Directions.Right) ? -widthDelta / 2.0 / ColumnsCount : 0.0, 0.0);
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }


        public void OnHeightChanged(double heightDelta, Directions draggingSide)
        {
            foreach (StatsTableCellViewModel cell in Cells)
            {
                // This mirrors OnWidthChanged, using RowsCount and the top or bottom side.
                var padding = cell.Padding.Shift(0.0, (draggingSide == Directions.Top) ? -heightDelta / 2.0 / RowsCount : 0.0, 0.0, (draggingSide == Directions.Bottom) ? -heightDelta / 2.0 / RowsCount : 0.0);
                if (padding.IsPositive())
                    cell.Padding = padding;
            }
        }

        /// <summary>
        /// Creates new cell but not adding it to collection
        /// </summary>
        public StatsTableCellViewModel CreateNewCell(int column, int row)
        {
            return new StatsTableCellViewModel(this, 
                new Model.StatsTableCell(column, row, new Model.TextCellContent()), UndoRedoManager);
        }

        public IEnumerable<StatsTableCellViewModel> GetWideCells()
        {
            // Same filter that UnmergeCells applies.
            return Cells.Where(cell => cell.IsMergedCell || cell.IsMergedHeroCell);
        }

        #region Size actions

        public void SetColumnsCount(int count)
        {
            // The old count is captured before the change, so undo restores it. That undo call
            // pushes its own entry in turn.
            var columnsCountBuffer = ColumnsCount;
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(viewModel => viewModel.SetColumnsCount(columnsCountBuffer)), this);
            ColumnsCount = count;
        }

        public void SetRowsCount(int count)
        {
            var rowsCountBuffer = RowsCount;
            UndoRedoManager.Push(new UndoRedoOperation<StatsTableViewModel>(viewModel => viewModel.SetRowsCount(rowsCountBuffer)), this);
            RowsCount = count;
        }
        #endregion

        #region Cell styling

        public bool IsCellsDefault(int startColumn, int startRow, int endColumn, int endRow)
        {
            // Returns true when no cell is anchored inside the inclusive range.
            return
                Cells.Where(cell => startColumn <= cell.Column && endColumn >= cell.Column && startRow <= cell.Row && endRow >= cell.Row).
                    All(cell => cell.IsDefault);
        }

        #endregion

        public StatsTableCellViewModel FocusCell(int column, int row)
        {
            var cell = GetCell(column, row);

            cell.IsFocused = true;

            return cell;
        }

        /// <summary>
        /// Min throws InvalidOperationException on an empty list. Among the cells in the topmost
        /// row, the one with the largest column wins.
        /// </summary>
        public static StatsTableCellViewModel GetTopRightCell(IList<StatsTableCellViewModel> cells)
        {
            var top = cells.Min(it => it.Row);
            return cells.Where(it => it.Row == top).WithMaxValue(it => it.Column);
        }
    }
}
