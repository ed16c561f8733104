using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class PreflopStatPopupView
	{
		/// <summary>
		/// The details of a preflop stat: its preflop diagram (raises and calls apart when the settings say so), its
		/// frequency, the next villain actions (against a limp when the filter only calls), the final stats, and
		/// its bet sizings.
		/// </summary>
		public PreflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter = null)
			: base(filterId, data, context, customFilter)
		{
			// Without a filter or stat data only a title is shown, because every later step reads
			// both.
			if (Filter == null || Data.StatData == null)
			{
				this.AddChild(TitleTextBlock("No data"));
				return;
			}

			// The diagram is added before the grid and the bet sizings after it, which fixes their
			// order in the popup.
			GetContentForDiagram();

			// Rows 0 to 2 of the grid hold frequency, next villain actions and final stats.
			Grid grid = new Grid().AddColumns(5).AddRows(3);
			AddFrequency(grid, 0);
			AddNextVillainActionsConsideringLimpFilter(grid, 1);
			AddFinalStats(grid, 2);
			this.AddChild(grid.WithMargin(0, 8, 0, 0));

			AddBetSizing();
		}
	}
}
