using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// A page of a popup for a player: each of its items placed where the page's editor put it (items hidden while
	/// statistics are prohibited are left out).
	/// </summary>
	public class StatPageViewLogical : GridLogical
	{
		public readonly StatPage StatPage;

		public StatPageViewLogical(StatPage statPage, StatisticsViewData data, StatisticsViewContext context)
		{
			StatPage = statPage;

			foreach (StatPageItem statPageItem in statPage.StatPageItems)
			{
				// When statistics are prohibited, only items flagged to show anyway appear.
				if (context.IsStatisticsProhibited && !statPageItem.ShouldBeShownIfStatisticsProhibited)
					continue;

				// Each item is placed at its bounds' X and Y from the top-left; the default
				// HudDeltaParams ties it to no moving group.
				AddLogicalChild(new StatPageItemViewLogical(statPageItem, data, context, default)
					.WithMargin(statPageItem.Bounds.X, statPageItem.Bounds.Y)
					.AlignTopLeft());
			}
		}

		public override string ToString() => StatPage.Title;
	}
}
