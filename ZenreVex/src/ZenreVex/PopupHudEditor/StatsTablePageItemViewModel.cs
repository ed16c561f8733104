/*
 * Moves and resizes a stats-table item on the page and spreads any size change across the table's
 * cell paddings. CanShift works out the same padding change that Shift applies, so it can be asked
 * before shifting. Shift records an undo step first, then moves, resizes and rounds.
 */
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
	public partial class StatsTablePageItemViewModel : StatPageItemViewModel
	{
		private readonly StatsTableViewModel stat;
		private readonly UndoRedoManager undoRedoManager;
		private UndoTransaction undoTransaction;

		public override bool CanShift(DeltaSize delta)
		{
			// A pure move changes no padding, so it is always allowed.
			if (delta.Width.IsAlmostZero() && delta.Height.IsAlmostZero())
			{
				return true;
			}
			var deltaPadding = GetPaddingFromSize(delta, stat.ColumnsCount, stat.RowsCount);
			// Postflop diagram cells are skipped here and in Shift. The shift is refused if any
			// other cell's padding would stop being positive.
			return stat.Cells.Where(x => !(x.Content is PostflopDiagramCellContentViewModel))
				.All(x => (x.Padding.Shift(deltaPadding)).IsPositive());
		}

		public override void Shift(DeltaSize delta)
		{
			// The undo step replays Shift with the negated delta, which reverses this shift.
			undoRedoManager.Push(x => x.Shift(delta.GetMultiplied(-1)), this, "");
			//X axis
			Bounds.X += delta.X;
			//Y axis
			Bounds.Y += delta.Y;
			//Сетки
			if (!(delta.Width.IsAlmostZero() && delta.Height.IsAlmostZero()))
			{
				var deltaPadding = GetPaddingFromSize(delta, stat.ColumnsCount, stat.RowsCount);
				stat.Cells.Where(x => !(x.Content is PostflopDiagramCellContentViewModel)).ForEach(x => x.Padding = x.Padding.Shift(deltaPadding));
				// A NaN width or height is left as it is.
				if (!double.IsNaN(Bounds.Width))
				{
					Bounds.Width += delta.Width;
				}
				if (!double.IsNaN(Bounds.Height))
				{
					Bounds.Height += delta.Height;
				}
			}
			Bounds.X = Bounds.X.Rounded();
			Bounds.Y = Bounds.Y.Rounded();
		}

		private Thickness GetPaddingFromSize(DeltaSize delta, int columns, int rows)
		{
			var deltaPadding = new Thickness();
			if (!delta.Width.IsAlmostZero())
			{
				// With X unchanged, the width change goes to one padding side. With X moved, it
				// goes to the opposite side.
				if (delta.X.IsAlmostZero())
				{
					deltaPadding = deltaPadding.Shift(0, 0, delta.Width, 0);
				}
				else
				{
					deltaPadding = deltaPadding.Shift(delta.Width, 0, 0, 0);
				}
			}
			if (!delta.Height.IsAlmostZero())
			{
				if (delta.Y.IsAlmostZero())
				{
					deltaPadding = deltaPadding.Shift(0, 0, 0, delta.Height);
				}
				else
				{
					deltaPadding = deltaPadding.Shift(0, delta.Height, 0, 0);
				}
			}

			// The total is split over the columns for horizontal sides and over the rows for
			// vertical sides.
			return deltaPadding.Divide(columns, rows, columns, rows);
		}
	}
}
