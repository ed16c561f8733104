using System.Linq;

namespace ZenreVex.PopupHudEditor
{
	public partial class StatsTableViewModel
	{
		/// <summary>The cell that covers the column and row given (a merged cell covers several), or null.</summary>
		public StatsTableCellViewModel this[int column, int row] => Cells.FirstOrDefault(cell => cell.Intersects(column, row));

		/// <summary>Whether the cell shows something (not an empty text).</summary>
		private static bool ContainsContent(StatsTableCellViewModel cell) => !cell.IsEmpty();
	}
}
