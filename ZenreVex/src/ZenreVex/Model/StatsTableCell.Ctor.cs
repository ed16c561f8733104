using ZenreVex.Common;

namespace ZenreVex.Model
{
	public partial class StatsTableCell
	{
		/// <summary>A cell spanning one column and one row.</summary>
		public StatsTableCell()
		{
			// Spans start at one. ReplaceCell removes overlapped cells only for a span above one.
			RowSpan = 1;
			ColumnSpan = 1;
		}

		/// <summary>A one-column, one-row cell at the column and row given, with the content given.</summary>
		public StatsTableCell(int column, int row, ProtoObject content) : this()
		{
			Column = column;
			Row = row;
			Content = content;
		}
	}
}
