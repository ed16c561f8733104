/*
 * Lets the user resize a cell's content across a stats table grid by dragging. OnDragStarted must
 * run first, because it records the cell's bounds in lastBounds. OnDragDelta and OnDragCompleted
 * both shift the content's cell-relative resize bounds by that origin to get table coordinates.
 * During the drag, cells whose centers fall inside those bounds are highlighted, and
 * cellsToUnmerge keeps the current set between calls. On completion the highlights are cleared,
 * the cell is unmerged and reset to its own size, and the covered cells are merged under the
 * top-left one.
 */
namespace ZenreVex.PopupHudEditor
{
    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public class ResizableCellContentController : IDragObserver
    {
        List<StatsTableCellViewModel> cellsToUnmerge = new List<StatsTableCellViewModel>();
        Rect lastBounds;

        public IResizableCellContent CellContent { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        StatsTableViewModel ParentTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CellContent.ParentCell.ParentTable; }
        }

        StatsTableCellViewModel StatsCell
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CellContent.ParentCell; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragCompleted()
        {
            cellsToUnmerge.ForEach(x => x.IsHighLighted = false);

            // Tiny drags are ignored. For example, a width difference of 10 and a height
            // difference of 5 are both below the 12.5 and 9.5 limits, so nothing changes except
            // the highlights already cleared above.
            if (Math.Abs(CellContent.ResizingContainerBounds.Width - this.StatsCell.ActualWidth) < 12.5 && Math.Abs(CellContent.ResizingContainerBounds.Height - this.StatsCell.ActualHeight) < 9.5)
            {
                return;
            }

            // The cell goes back to the size of its own single column and row before it is
            // unmerged. Every cell released by the unmerge is sized the same way.
            double width = ParentTable.GetColumnActualWidth(StatsCell.Column);
            double height = ParentTable.GetRowActualHeight(StatsCell.Row);
            StatsCell.ActualWidth = width;
            StatsCell.ActualHeight = height;

            foreach (var cell in this.ParentTable.UnmergeCells(new[] { this.StatsCell }))
            {
                cell.ActualWidth = this.ParentTable.GetColumnActualWidth(cell.Column);
                cell.ActualHeight = this.ParentTable.GetRowActualHeight(cell.Row);
            }

            // The current cell is included here, so the content's own cell can be part of the new
            // merged block.
            var mergedCells = this.GetIntersectingCells(true);

            if (mergedCells.Count > 0)
            {
                // The cell with the smallest Column+Row becomes the owner of the merge. For
                // example, (1,1) with sum 2 beats (2,1) with sum 3.
                var mainCell = mergedCells.WithMinValue(x => x.Column + x.Row);
                if (this.CellContent.ParentCell != mainCell)
                {
                    // When the owner changes, the old parent cell gets a new text content and the
                    // resizable content moves to the owner. Only after that are the cells merged
                    // and the content's parent updated.
                    this.CellContent.ParentCell.SetContent(new TextCellContentViewModel(new TextCellContent(), this.CellContent.ParentCell.UndoRedoManager, this.CellContent, true));
                    mainCell.SetContent(this.CellContent as ViewModelBase);
                }

                this.ParentTable.MergeCells(mergedCells);
                this.CellContent.SetParentCell(mainCell);
                mainCell.SetPadding(new Thickness(1));
                this.CellContent.Cast<PostflopDiagramCellContentViewModel>().ContainerMargin = new Thickness();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragStarted()
        {
            lastBounds = this.ParentTable.GetCellBounds(this.StatsCell);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragDelta()
        {
            var cellsToHightlight = GetIntersectingCells(false);
            // The bounds are relative to the cell, so they are shifted by the starting cell's
            // origin. For example, lastBounds at (100,40) and container bounds (0,0,150,30) give
            // (100,40,150,30).
            var newBound = this.CellContent.ResizingContainerBounds.GetModel().Shift(this.lastBounds.X, this.lastBounds.Y);
            if (newBound.IsCoveredBy(lastBounds))
            {
                // The highlighting rectangle is updated only while the new bounds stay inside the
                // starting cell. It is shifted back into cell-local coordinates.
                this.CellContent.HighlightingRectBounds = new RectViewModel(newBound.Shift(-this.lastBounds.X, -this.lastBounds.Y));
            }
            // Only cells that dropped out of the previous highlight set are turned off. Cells
            // still covered keep their highlight.
            cellsToUnmerge.Where(x => !cellsToHightlight.Contains(x)).ForEach(x => x.IsHighLighted = false);
            cellsToHightlight.ForEach(x => x.IsHighLighted = true);
            this.cellsToUnmerge = cellsToHightlight;
        }

        /// <summary>
        /// A cell counts as covered only when the dragged rectangle contains its center, not merely
        /// when it intersects it. For example, a cell at (0,0,50,20) counts only if its center
        /// (25,10) lies inside the rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<StatsTableCellViewModel> GetIntersectingCells(bool includeCurrentCell)
        {
            var cellsToHightlight = new List<StatsTableCellViewModel>();
            var cellBounds = this.CellContent.ResizingContainerBounds.GetModel().Shift(this.lastBounds.X, this.lastBounds.Y);
            var intersectedCells = ParentTable.GetCellsIntersectingWith(cellBounds);

            foreach (var cell in intersectedCells)
            {
                if (cell == this.StatsCell && !includeCurrentCell)
                    continue;

                var bounds = ParentTable.GetCellBounds(cell);

                if (cellBounds.Contains(bounds.Center()))
                    cellsToHightlight.Add(cell);
            }

            return cellsToHightlight;
        }
    }
}
