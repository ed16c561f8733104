using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class BadgeCellContentViewLogical
	{
		/// <summary>
		/// A badge cell: shown while the badge is active on the player in the game type, and shown or hidden again
		/// as the badge of that player is activated or deactivated.
		/// </summary>
		public BadgeCellContentViewLogical(BadgeCellContent badgeCellContent, NicknameRoom player, GameTypeOption gameTypeOption,
			StatisticsViewContext context, StatisticsViewData statData)
		{
			this.badgeCellContent = badgeCellContent;
			Context = context;
			this.statData = statData;
			HorizontalAlignment = badgeCellContent.HorizontalAlignment;
			VerticalAlignment = badgeCellContent.VerticalAlignment;
			Badge badge = badgeCellContent.Badge;
			// Without a badge or a game type, the cell stays hidden and subscribes to no events.
			if (badge == null || gameTypeOption == null)
				return;
			IsVisible = badgesCache.IsBadgeActive(badge.Id, player, gameTypeOption.Id);
			// An aggregator may be null. The visibility set above then stays fixed.
			context.BadgeActivatedEventAggregator?.Subscribe(badge.Id, player, gameTypeOption.GameType, this, x => x.OnBadgeActivated());
			context.BadgeDeactivatedEventAggregator?.Subscribe(badge.Id, player, gameTypeOption.GameType, this, x => x.OnBadgeDeactivated());
		}
	}
}
