using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class StacksizeViewLogical
	{
		/// <summary>
		/// A stack size cell of the player in the hand: its value, colour and alignment are read from the cell.
		/// </summary>
		public StacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
		{
			this.statCellContent = statCellContent;
			this.context = context;
			HorizontalAlignment = statCellContent.HorizontalAlignment;
			VerticalAlignment = statCellContent.VerticalAlignment;
			// Alignment is read from the cell only here. Later updates reuse the same cell and
			// only refresh the value.
			Update(statCellContent, data, context);
		}
	}
}
