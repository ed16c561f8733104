using System.Collections.Generic;
using Common;
using System.Linq;
using System.Windows;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        // The outlines this cell keeps whatever its neighbours become (by outline property of StatsTableCell: its border width)
        private readonly Dictionary<int, int> _styleConstraints = new Dictionary<int, int>();

        /// <summary>The merged cell of the table that spans over this cell's place, or null.</summary>
        public StatsTableCellViewModel SpanedIntoCell =>
            ParentTable?.Cells.FirstOrDefault(c => c != this && c.IsWide() && c.Intersects(Column, Row));

        /// <summary>The cell this one's place belongs to: the merged cell over it, or itself.</summary>
        public StatsTableCellViewModel belongsToCell => SpanedIntoCell ?? this;

        /// <summary>A copy of the cell as it stands (place, spans, style, content).</summary>
        public StatsTableCell Cell => GetModel(Model.CloneByProto()).CloneByProto();

        /// <summary>
        /// The outline style is the border width cut to an int, so 1.7 gives 1.
        /// </summary>
        public int OutlineLeftStyle => (int)BorderThickness.Left;
        public int OutlineTopStyle => (int)BorderThickness.Top;
        public int OutlineRightStyle => (int)BorderThickness.Right;
        public int OutlineBottomStyle => (int)BorderThickness.Bottom;

        /// <summary>The cell joins the selection: its own display options marker goes (the selection shows one, on its top right cell).</summary>
        public void Join()
        {
            IsDisplayOptionsMarkerShown = false;
        }

        /// <summary>Empties the cell: an empty text takes the place of its content (undoable).</summary>
        public void Clear()
        {
            SetTextContent(string.Empty);
        }

        public void MoveToColumn(int column)
        {
            int columnBuf = Column;
            // The old column is copied first, so the undo step moves the cell back to where it
            // was, not to the new column.
            UndoRedoManager.Push(x => x.MoveToColumn(columnBuf), this);
            Column = column;
        }

        public void MoveToRow(int row)
        {
            int rowBuf = Row;
            UndoRedoManager.Push(x => x.MoveToRow(rowBuf), this);
            Row = row;
        }

        public static void MoveLeft(StatsTableCellViewModel cell) => cell.MoveToColumn(cell.Column - 1);

        public static void MoveUp(StatsTableCellViewModel cell) => cell.MoveToRow(cell.Row - 1);

        /// <summary>Widens the cell by a column over the cell on its right, which goes.</summary>
        public static void MergeRight(StatsTableCellViewModel cell)
        {
            // The cell taken is the first one past this cell's span: at column 2 with ColumnSpan
            // 2, that is the cell at column 4.
            cell.ParentTable.RemoveCell(cell.GetItemAt(cell.Column + cell.ColumnSpan, cell.Row));
            cell.IncrementColumnSpan(1);
        }

        /// <summary>Lengthens the cell by a row over the cell below it, which goes.</summary>
        public static void MergeDown(StatsTableCellViewModel cell)
        {
            // The same goes for rows: at row 1 with RowSpan 3, the cell at row 4 goes.
            cell.ParentTable.RemoveCell(cell.GetItemAt(cell.Column, cell.Row + cell.RowSpan));
            cell.IncrementRowSpan(1);
        }

        /// <summary>The table's cell that starts at the column and row, or null.</summary>
        public StatsTableCellViewModel GetItemAt(int column, int row) => ParentTable.GetCell(column, row);

        // The bounds of the neighbour on each side; past the table's edge, a cell of no width at 0 or past the last column or row
        public StatsTableCell GetLeftCell() =>
            BoundsOf(Neighbours().FirstOrDefault(x => StatsTableBorderHelper.IsCellNeighbourOnLeft(this, x)))
            ?? new StatsTableCell(0, Row, null) { ColumnSpan = 0 };

        /// <summary>
        /// With no right neighbour, the bounds returned sit one past MaxColumnRowValue.
        /// </summary>
        public StatsTableCell GetRightCell() =>
            BoundsOf(Neighbours().FirstOrDefault(x => StatsTableBorderHelper.IsCellNeighbourOnRight(this, x)))
            ?? new StatsTableCell(StatsTableCell.MaxColumnRowValue + 1, Row, null);

        public StatsTableCell GetUpCell() =>
            BoundsOf(Neighbours().FirstOrDefault(x => StatsTableBorderHelper.IsCellNeighbourOnTop(this, x)))
            ?? new StatsTableCell(Column, 0, null) { RowSpan = 0 };

        public StatsTableCell GetDownCell() =>
            BoundsOf(Neighbours().FirstOrDefault(x => StatsTableBorderHelper.IsCellNeighbourOnBottom(this, x)))
            ?? new StatsTableCell(Column, StatsTableCell.MaxColumnRowValue + 1, null);

        /// <summary>
        /// Keeps the outline (property: StatsTableCell.Outline...StyleProperty) at the width given, now and each time the table's
        /// restrictions are applied again; a null width lifts the constraint.
        /// </summary>
        public void AddStyleConstraint(int? property, int? value)
        {
            // A null property does nothing. A null value only drops the constraint, and the
            // outline it set stays as it is.
            if (property == null)
                return;

            if (value == null)
            {
                _styleConstraints.Remove(property.Value);
                return;
            }

            // A new or changed width is applied at once.
            _styleConstraints[property.Value] = value.Value;
            ApplyStyleConstraints();
        }

        /// <summary>Sets the outlines held by constraints (undoable), when they differ.</summary>
        public void ApplyStyleConstraints()
        {
            // With no constraints nothing is touched, so no undo step is pushed.
            if (_styleConstraints.Count == 0)
                return;

            // Thickness is a struct, so the copy is changed and compared with the current one;
            // SetBorderThickness and its undo step come only on a real change. Keys other than the
            // four outlines are ignored.
            Thickness thickness = BorderThickness;
            foreach (KeyValuePair<int, int> constraint in _styleConstraints)
            {
                if (constraint.Key == StatsTableCell.OutlineLeftStyleProperty) thickness.Left = constraint.Value;
                else if (constraint.Key == StatsTableCell.OutlineTopStyleProperty) thickness.Top = constraint.Value;
                else if (constraint.Key == StatsTableCell.OutlineRightStyleProperty) thickness.Right = constraint.Value;
                else if (constraint.Key == StatsTableCell.OutlineBottomStyleProperty) thickness.Bottom = constraint.Value;
            }

            if (thickness != BorderThickness)
                SetBorderThickness(thickness);
        }

        /// <summary>
        /// Every other cell of the table; none when the cell has no table.
        /// </summary>
        private IEnumerable<StatsTableCellViewModel> Neighbours() =>
            ParentTable?.Cells.Where(x => x != this) ?? Enumerable.Empty<StatsTableCellViewModel>();

        private static StatsTableCell BoundsOf(StatsTableCellViewModel cell) =>
            cell == null ? null : new StatsTableCell(cell.Column, cell.Row, null) { ColumnSpan = cell.ColumnSpan, RowSpan = cell.RowSpan };

        #region Content menu

        public bool CanEdit() => Content is IHasEditExecute;

        public void Edit() => (Content as IHasEditExecute)?.EditExecute();

        public bool CanClone() => Content is IHasCloneExecute;

        /// <summary>
        /// Null when the content cannot clone itself.
        /// </summary>
        public object Clone() => (Content as IHasCloneExecute)?.CloneExecute();

        public object CloneAndReplace() => (Content as IHasCloneAndReplaceExecute)?.CloneAndReplaceExecute();

        /// <summary>Puts the player's notes icon in the cell (undoable).</summary>
        public void AddNotesIcon() => SetContent(new NotesIconCellContentViewModel(new NotesIconCellContent(), true, this));

        // A filter, badge or expression stat goes into any cell the table shows (one past its columns or rows is hidden)
        public bool CanInsertFilter() => IsVisible;

        public bool CanInsertBadge() => IsVisible;

        public bool CanInsertExpressionStat() => IsVisible;

        #endregion
    }
}
