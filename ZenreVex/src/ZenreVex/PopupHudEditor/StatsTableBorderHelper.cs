/*
 * Computes the border thickness of one stats table cell from where the other cells sit around it.
 * GetBorderThickness runs the four neighbour tests against every other cell to learn which sides
 * touch a neighbour, then BorderType picks sides. Outer draws the sides without a neighbour, Inner
 * draws the sides with one, the single-side types draw that side only when it is free, All draws
 * every side, and NoBoder draws none. A neighbour test needs an exactly shared edge coordinate and
 * overlapping spans on the other axis.
 */
using System.Windows;

using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    using global::Common;
    using ZenreVex.Common;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public class StatsTableBorderHelper
    {
        public static Thickness GetBorderThickness(
          StatsTableCellViewModel cell, IList<StatsTableCellViewModel> cells, BorderOptions options)
        {
            // All returns before any scanning, so the cell list is not read.
            if (options.BorderType == BorderTypes.All)
                return new Thickness(options.EdgeValue);

            var lHasLeft = false;
            var lHasTop = false;
            var lHasRight = false;
            var lHasBottom = false;
            // Each flag is OR-accumulated: once any cell matches a side, that side stays marked
            // for the rest of the loop.
            foreach (var x in cells.NotEqual(cell))
            {
                lHasLeft = lHasLeft || IsCellNeighbourOnLeft(cell, x);
                lHasTop = lHasTop || IsCellNeighbourOnTop(cell, x);
                lHasRight = lHasRight || IsCellNeighbourOnRight(cell, x);
                lHasBottom = lHasBottom || IsCellNeighbourOnBottom(cell, x);
            }

            if (options.BorderType == BorderTypes.Outer)
                return ThicknessHelper.Create(!lHasLeft, !lHasTop, !lHasRight, !lHasBottom).Multiply(options.EdgeValue);

            if (options.BorderType == BorderTypes.LeftOnly)
                return ThicknessHelper.Create(!lHasLeft, false, false, false).Multiply(options.EdgeValue);

            if (options.BorderType == BorderTypes.TopOnly)
                return ThicknessHelper.Create(false, !lHasTop, false, false).Multiply(options.EdgeValue);

            if (options.BorderType == BorderTypes.RightOnly)
                return ThicknessHelper.Create(false, false, !lHasRight, false).Multiply(options.EdgeValue);

            if (options.BorderType == BorderTypes.BottomOnly)
                return ThicknessHelper.Create(false, false, false, !lHasBottom).Multiply(options.EdgeValue);

            // The inverse of Outer: only sides shared with another cell get EdgeValue.
            if (options.BorderType == BorderTypes.Inner)
                return ThicknessHelper.Create(lHasLeft, lHasTop, lHasRight, lHasBottom).Multiply(options.EdgeValue);

            if (options.BorderType == BorderTypes.NoBoder)
                return new Thickness();

            // Any BorderType not handled above throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when the candidate's right edge (Column+ColumnSpan) equals the cell's Column and
        /// their row ranges (Row to Row+RowSpan) Overlaps or IsOverlappedBy. Example: a cell at
        /// column 2, row 1, span 1 and a candidate at column 0, span 2, rows 0 to 3 give 0+2==2
        /// with the row ranges overlapping.
        /// </summary>
        public static bool IsCellNeighbourOnLeft(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
        {
            return possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan == cell.Column
              && (new Range(cell.Row, cell.Row + cell.RowSpan)
                .Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan))
                    || new Range(cell.Row, cell.Row + cell.RowSpan)
                .IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan)));
        }

        /// <summary>
        /// Same test on the other axis: the candidate's bottom edge (Row+RowSpan) must equal the
        /// cell's Row, with overlapping column ranges.
        /// </summary>
        public static bool IsCellNeighbourOnTop(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
        {
            return possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan == cell.Row
              && (new Range(cell.Column, cell.Column + cell.ColumnSpan)
                .Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan))
                    || new Range(cell.Column, cell.Column + cell.ColumnSpan)
                .IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan)));
        }

        /// <summary>
        /// The cell's right edge must equal the candidate's Column, with overlapping row ranges.
        /// </summary>
        public static bool IsCellNeighbourOnRight(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
        {
            return cell.Column + cell.ColumnSpan == possibleNeighbourCell.Column
              && (new Range(cell.Row, cell.Row + cell.RowSpan)
                .Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan))
                    || new Range(cell.Row, cell.Row + cell.RowSpan)
                .IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan)));
        }

        /// <summary>
        /// The cell's bottom edge must equal the candidate's Row, with overlapping column ranges.
        /// </summary>
        public static bool IsCellNeighbourOnBottom(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
        {
            return cell.Row + cell.RowSpan == possibleNeighbourCell.Row
              && (new Range(cell.Column, cell.Column + cell.ColumnSpan)
                .Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan))
                    || new Range(cell.Column, cell.Column + cell.ColumnSpan)
                .IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan)));
        }
    }
}
