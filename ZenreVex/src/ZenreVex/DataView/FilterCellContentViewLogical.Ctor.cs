using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class FilterCellContentViewLogical
	{
		/// <summary>
		/// A filter stat cell: the stat of the cell's filter on the player's statistics (with its opportunities and
		/// its value against the hero), placed in the stats table where its note marker goes too.
		/// </summary>
		public FilterCellContentViewLogical(StatCellContent<Filter> cellContent, StatisticsViewData data, StatisticsViewContext context,
			int tableId, int rowIndex, int columnIndex, int contentIndex)
		{
			this.tableId = tableId;
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
			this.contentIndex = contentIndex;
			// The filter is looked up once here. A null from an unknown id is kept, and Update
			// then shows "--".
			filter = cellContent.EntityId.GetEntity<Filter>();
			Opacity = 1;
			vsHeroOpacity = 1;
			Update(cellContent, data, context);
		}
	}
}
