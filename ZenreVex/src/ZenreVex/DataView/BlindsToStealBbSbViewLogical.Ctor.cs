using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class BlindsToStealBbSbViewLogical
	{
		/// <summary>
		/// A blinds vs steal cell at a table: how often the hand's blinds together fold, call or raise (the cell's action)
		/// against a steal from the button, from the small and big blind's stats (the other players' from the players'
		/// statistics), in the cell's font with the fewer of their opportunities; "--" while a blind's stat is missing.
		/// </summary>
		public BlindsToStealBbSbViewLogical(BlindsVsStealCellContent cellContent, StatisticsViewData data, StatisticsViewContext context)
		{
			_psdCache = Workflow.Get<PsdCache>();
			Font = (cellContent.FontOptions ?? FontOptions.Default).Clone();
			OpportunitiesFontOptions = new FontOptions
			{
				FontSize = ConfigDataViewGeneral.I.OppsFontSize,
				Foreground = ConfigDataViewGeneral.I.OppsForegroundBrush,
			};
			HorizontalAlignment = cellContent.HorizontalAlignment;
			VerticalAlignment = cellContent.VerticalAlignment;
			// Set before Update because Update returns early when data is missing, which leaves
			// "--" in place.
			StatValueString = "--";
			// Update throws when the view data has no current hand.
			Update(cellContent, data, context);
		}
	}
}
