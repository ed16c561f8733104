/*
 * Serves the layout side of a grid-shaped stats table editor: it measures columns, rows and cells
 * from their rendered sizes, maps a rectangle back to the cells under it, keeps the selection list
 * and focus in step with cell events, and places a dragged postflop diagram into a merged block of
 * cells. Width and height lookups feed the bounds methods, and hit testing builds on those.
 * Selection changes flow from cell events into SelectedCells, whose change handler refreshes the
 * emptiness flag and the display-options marker. Drag-over highlights the target area, and Receive
 * reuses the same area computation inside one undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
	{
		/// <summary>
		/// Shows the marker on the top-right selected cell only when 1 to 99 cells are selected and
		/// all of them share the same non-default display options. Two cells with equal custom
		/// options show it; a default first cell or one differing cell does not. Cells are joined
		/// before their options are read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateDisplayOptionsMarkerOnSelection()
		{
			// DisplayOptions
			if (SelectedCells.Count >= 1 && SelectedCells.Count < 100)
			{
				//get first options
				ZenreVex.Model.DisplayOptions firstOptions = null;

				Cells_Join(SelectedCells);
				firstOptions = SelectedCells[0].DisplayOptions.GetModel();

				if (!(firstOptions.IsDefault() || SelectedCells.Any(cell => !firstOptions.Equals(cell.DisplayOptions.GetModel()))))
					GetTopRightCell(SelectedCells).IsDisplayOptionsMarkerShown = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateSelectionBorders()
		{
			// Grid of selected visible cells, indexed as [Column][Row], so neighbours can be
			// checked in constant time.
			bool[][] table;
			int row;

			table = new bool[ColumnsCount][];
			for (row = 0; row < ColumnsCount; row++)
				table[row] = new bool[RowsCount];
			foreach (var cell in SelectedCells.Where((c) => c.IsVisible))
				table[cell.Column][cell.Row] = true;

			foreach (var cell in SelectedCells.Where((c) => c.IsVisible))
			{
				// Here row holds the cell's column and column holds its row, matching the table's
				// [Column][Row] order. Each side gets a 1-pixel border when it is on the grid edge
				// or its neighbour is not selected, so a block of selected cells is outlined only
				// on its outside.
				int column = cell.Row;
				row = cell.Column;
				cell.SelectionBorderThickness = new Thickness(
					(row == 0                   || !table[row - 1][column]) ? 1 : 0,
					(column == 0                || !table[row][column - 1]) ? 1 : 0,
					(row == ColumnsCount - 1    || !table[row + 1][column]) ? 1 : 0,
					(column == RowsCount - 1    || !table[row][column + 1]) ? 1 : 0
				);
			}
		}

		/// <summary>
		/// Returns the width of the first cell covering the column that spans only that column. If
		/// only spanning cells cover it, the narrowest-span cell's full width is used; for example,
		/// cells spanning 2 (80 wide) and 3 (120 wide) give 80. If no cell covers the column, the
		/// result is 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetColumnActualWidth(int column)
		{
			//column spans not handled here
			//if any spans takes > 1 column - ignored
			//might be incorrect

			int minColspanFoundIndex = int.MaxValue;
			double minColspanFoundWidth = 0;

			foreach (var c in Cells.Where(c => c.Column <= column && c.Column + c.ColumnSpan - 1 >= column))
			{
				if (c.ColumnSpan == 1)
					return c.ActualWidth;

				if (c.ColumnSpan < minColspanFoundIndex)
				{
					minColspanFoundIndex = c.ColumnSpan;
					minColspanFoundWidth = c.ActualWidth;
				}
			}
			return minColspanFoundWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetColumnsActualWidth(int startColumn, int columnSpan)
		{
			double width = 0;
			// Adds up single-column widths, so the result inherits GetColumnActualWidth's handling
			// of spanning cells.
			for (var column = startColumn; column < (startColumn + columnSpan); column++)
				width += GetColumnActualWidth(column);
			return width;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetRowActualHeight(int row)
		{
			//row spans not handled here
			//if any spans takes > 1 row - ignored
			//might be incorrect

			int minRowSpanFoundIndex = int.MaxValue;
			double minRowSpanFoundWidth = 0;

			// Same lookup as GetColumnActualWidth, applied to rows and heights.
			foreach (var c in Cells.Where(c => c.Row <= row && c.Row + c.RowSpan - 1 >= row))
			{
				if (c.RowSpan == 1)
					return c.ActualHeight;
				
				if (c.RowSpan < minRowSpanFoundIndex)
				{
					minRowSpanFoundIndex = c.RowSpan;
					minRowSpanFoundWidth = c.ActualHeight;
				}
			}
			return minRowSpanFoundWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetRowsActualHeight(int startRow, int rowSpan)
		{
			double height = 0;
			for (var row = startRow; row < (startRow + rowSpan); row++)
				height += GetRowActualHeight(row);
			return height;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rect GetCellBounds(StatsTableCellViewModel cell)
		{
			double left = 0, top = 0;
			
			// The offset is the sum of all earlier column widths, for example 40 + 50 = 90 for a
			// cell in column 2. The size comes from the cell itself, so a spanning cell keeps its
			// full width and height.
			for (int i = 0; i < cell.Column; i++)
				left += GetColumnActualWidth(i);

			for (int i = 0; i < cell.Row; i++)
				top += GetRowActualHeight(i);

			return new Rect(left, top, cell.ActualWidth, cell.ActualHeight);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDefaultActualSize()
		{
			ActualHeight = 0;
			ActualWidth = 0;

			// Resets the table's size and every cell's size, so later width and height lookups see
			// default sizes until layout reports new ones.
			Cells.ForEach(cell => cell.SetDefaultActualSize());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rect GetColumnBounds(int column)
		{
			double left = 0;
			for (var i = 0; i < column; i++)
				left += GetColumnActualWidth(i);

			// A column band runs the full table height, and a row band the full table width. This
			// lets a rectangle be tested against one axis at a time.
			return new Rect(left, 0, GetColumnActualWidth(column), ActualHeight);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rect GetRowBounds(int row)
		{
			double top = 0;
			for (var i = 0; i <row; i++)
				top += GetRowActualHeight(i);

			return new Rect(0, top, ActualWidth, GetRowActualHeight(row));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsColumnIntersectsWith(int col, Rect area)
		{
			// WPF's Rect.IntersectsWith treats touching edges as intersecting, so a column whose
			// edge only touches the area still counts.
			return area.IntersectsWith(GetColumnBounds(col));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsRowIntersectsWith(int row, Rect area)
		{
			return area.IntersectsWith(GetRowBounds(row));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<StatsTableCellViewModel> GetCellsIntersectingWith(Rect area)
		{
			// Yields lazily every grid position whose column band and row band both meet the area.
			// Bounds are recomputed for each column and row, so each call rescans the cells.
			for (var col = 0; col < ColumnsCount; col++)
			{
				if (!IsColumnIntersectsWith(col, area))
					continue;
				for (var row = 0; row < RowsCount; row++)
				{
					if (!IsRowIntersectsWith(row, area))
						continue;
					yield return this[col, row];
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetBorderToSelectedCells(BorderOptions borderOptions, Template<BorderOptions> template)
		{
			// All border changes form one undo step. Each cell's thickness is worked out against
			// the whole selection, and a null borderOptions falls back to the template's value.
			using (new UndoTransaction(UndoRedoManager, "SetBorderToSelectedCells"))
			{
				foreach (var cell in SelectedCells)
				{
					Thickness thickness = StatsTableBorderHelper.GetBorderThickness(cell, SelectedCells, borderOptions ?? template.Value);
					cell.SetBorder(thickness, borderOptions, template);
				}
			}
		}

		#region Event handlers

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Cell_IsSelectedChanged(StatsTableCellViewModel cell)
		{
			//maintain selection
			if (cell.IsSelected)
			{
				// Membership checks keep SelectedCells free of duplicates however often the event
				// fires.
				if (!SelectedCells.Contains(cell))
					SelectedCells.Add(cell);
			}
			else
			{
				if (SelectedCells.Contains(cell))
					SelectedCells.Remove(cell);
			}

			// With no focused cell, a fresh alignment dialog replaces the current one.
			if (FocusedCell == null)
				InitializeAlignmentDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Cell_IsFocusedChanged(StatsTableCellViewModel cell)
		{
			// Only one cell stays focused: the previous one is unfocused before the new one is
			// stored. The newly focused cell is also added to the selection, and its own alignment
			// dialog is adopted.
			if (FocusedCell != null)
			{
				if (FocusedCell.IsFocused)
					FocusedCell.IsFocused = false;
			}
			FocusedCell = cell;

			if (!SelectedCells.Contains(cell))
				SelectedCells.Add(cell);

			AlignmentDialog = cell.AlignmentDialog;
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Cell_IsClosedChanged(StatsTableCellViewModel cell)
		{
			if (cell == FocusedCell)
				FocusedCell = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectedCells_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Runs on every change to SelectedCells, so the emptiness flag and the marker always
			// follow the current selection.
			IsSelectionEmpty = SelectedCells.Count == 0;

			UpdateDisplayOptionsMarkerOnSelection();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Cells_Join(IEnumerable<StatsTableCellViewModel> cells)
		{
			cells.ForEach(cell => { cell.Join(); });
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsCellsMakeRectangle(IList<StatsTableCellViewModel> cells)
		{
			// Fewer than two cells never count as a rectangle.
			if (cells.Count <= 1)
				return false;

			// The bounding box covers each cell's full span, using Column + ColumnSpan - 1 as the
			// last column.
			int minColumn = int.MaxValue;
			int minRow = int.MaxValue;
			int maxColumn = 0;
			int maxRow = 0;
			foreach (var c in cells)
			{
				if (c.Column < minColumn)
					minColumn = c.Column;
				if (c.Row < minRow)
					minRow = c.Row;
				if (c.Column + c.ColumnSpan - 1 > maxColumn)
					maxColumn = c.Column + c.ColumnSpan - 1;
				if (c.Row + c.RowSpan - 1 > maxRow)
					maxRow = c.Row + c.RowSpan - 1;
			}
			if (maxColumn - minColumn < 0 || maxRow - minRow < 0)
				return false;

			// Every grid position inside the box must be covered by at least one cell; one
			// uncovered position ends the check with false.
			for (var column = minColumn; column <= maxColumn; column++)
			{
				for (var row = minRow; row <= maxRow; row++)
				{
					if (cells.Any(cell => (column >= cell.Column && column < cell.Column + cell.ColumnSpan) &&
						(row >= cell.Row && row < cell.Row + cell.RowSpan)))
						continue;

					return false;
				}
			}

			// A cell that spans several columns also needs, at every other column of the box,
			// exactly one cell that starts there with the same spans and row. Row spans are
			// checked the same way. For example, a 2-column cell at column 0 next to a single cell
			// at column 2 returns false, because no 2-span cell starts at column 1.
			return cells.All(cell =>
			{
				if (cell.ColumnSpan != 1)
				{
					for (int c = minColumn; c <= maxColumn; c++)
					{
						if (c == cell.Column)
							continue;

						if (cells.Where(cc => cc.Column == c && cc.ColumnSpan == cell.ColumnSpan &&
											  cc.Row == cell.Row && cc.RowSpan == cell.RowSpan).Count() != 1)
							return false;
					}
				}
				if (cell.RowSpan != 1)
				{
					for (int r = minRow; r <= maxRow; r++)
					{
						if (r == cell.Row)
							continue;

						if (cells.Where(cc => cc.Column == cell.Column && cc.ColumnSpan == cell.ColumnSpan &&
											  cc.Row == r && cc.RowSpan == cell.RowSpan).Count() != 1)
							return false;
					}
				}
				return true;
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeAlignmentDialog()
		{
			AlignmentDialog = new AlignmentDialogViewModel();
			AlignmentDialog.AlignmentChanged += (viewModel, eventArgs) => {
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cell_OnDisplayOptionsChanged(StatsTableCellViewModel cell)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool OnDragOver(PostflopDiagramDragInfo dragInfo)
		{
			IntRect markCellsArea;
			// Highlights the cells under the computed drop area. Cells highlighted on the previous
			// call but outside the new area are cleared, and the list is kept for the next call
			// and for Receive. The method always accepts the drag.
			markCellsArea = GetCellsToInsertPostlopDiagram(dragInfo);
			var cellsToHighlight = GetCells(markCellsArea).ToList();
			cellsToHighlight.ForEach(c => c.IsUnderDropZone = true);
			m_cellsUnderDropZone.Where(cell => !cellsToHighlight.Contains(cell)).ForEach(c => c.IsUnderDropZone = false);
			m_cellsUnderDropZone = cellsToHighlight;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Receive(PostflopDiagramDragInfo dragInfo)
		{
			using (var transaction = new UndoTransaction(UndoRedoManager, "ReceivePostlopDiagram"))
			{
				IntRect infoDropZone;
				StatsTableCellViewModel diagramCell;
				
				infoDropZone = GetCellsToInsertPostlopDiagram(dragInfo);
				// The table grows one column or row at a time until it is at least as large as the
				// diagram. New columns and rows are added after the current last one, so the area
				// computed above then fits.
				while (ColumnsCount < infoDropZone.Width)
					AddColumn(ColumnsCount - 1);
				while (RowsCount < infoDropZone.Height)
					AddRow(RowsCount - 1);
				// The covered cells are merged into one cell that holds the diagram. That cell
				// stretches the diagram with zero padding, and drop-zone highlights are cleared
				// inside the same undo step.
				diagramCell = MergeCells(GetCells(infoDropZone).ToList());
				diagramCell.SetContent(new PostflopDiagramCellContentViewModel(
					dragInfo.Diagram, diagramCell, UndoRedoManager, true
				));
				m_cellsUnderDropZone.ForEach(c => c.IsUnderDropZone = false);
				diagramCell.SetAlignment(HorizontalAlignment.Stretch, VerticalAlignment.Stretch);
				diagramCell.SetPadding(new Thickness(0.0D));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntRect GetCellsToInsertPostlopDiagram(PostflopDiagramDragInfo dragInfo)
		{
			// Moves the area left just far enough for it to end at the last column, but never past
			// column 0. For example, with 5 columns, a drop at column 4 and a 3-column diagram, 5
			// - 7 = -2 gives left 2. A 7-column diagram gives -2, which is clamped to 0.
			int left = Math.Max(0, dragInfo.DropColumn + Math.Min(0, ColumnsCount - (dragInfo.DropColumn + dragInfo.Columns)));
			int top = Math.Max(0, dragInfo.DropRow + Math.Min(0, RowsCount - (dragInfo.DropRow + dragInfo.Rows)));
			int width = dragInfo.Columns, height = dragInfo.Rows;
			
			return new IntRect(left, top, width, height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Size GetEstimatedTableSize(int columns, int rows)
		{
			// Estimates each column as 25 plus the default cell's left and right padding, and each
			// row as 19 plus its top and bottom padding, then multiplies by the counts.
			return new Size(
				columns * (25d + StatsTableCell.Default.Padding.Left + StatsTableCell.Default.Padding.Right),
				rows * (19d + StatsTableCell.Default.Padding.Top + StatsTableCell.Default.Padding.Bottom)
			);
		}
	}
}
