using System.Windows;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class HandsContainerViewLogical
	{
		/// <summary>
		/// The list of the player's hands of the filter (its postflop hands, or all its preflop hands, won or lost
		/// first when asked), no larger than the size given; hands of the filter added later come to its top.
		/// </summary>
		public HandsContainerViewLogical(Filter filter, StatisticsViewData statData, StatisticsViewContext context, Size size,
			bool displayAllHands = false, bool? displayAllHandsPreferedWon = null)
		{
			// The fields are assigned before subscribing, so a change event raised during
			// subscription already finds them set.
			this.filter = filter;
			this.statData = statData;
			this.context = context;
			this.size = size;
			this.displayAllHands = displayAllHands;
			this.displayAllHandsPreferedWon = displayAllHandsPreferedWon;
			// Without a filter or a game type there is nothing to key the subscription on, and the
			// list then never picks up newly added hands.
			if (filter != null && statData.GameTypeOption != null)
				context.FilterStatDataEventAggregator?.Subscribe(filter.Id, statData.Player, statData.GameTypeOption.GameType, this, x => x.OnFilterStatDataChanged());
		}
	}
}
