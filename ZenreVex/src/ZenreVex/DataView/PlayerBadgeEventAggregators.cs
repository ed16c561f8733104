using Common;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
	/// <summary>Passes the activation of a player's badge on to the subscribers of that badge of that player.</summary>
	public class PlayerBadgeActivatedEventAggregator : PlayerDataEventAggregator
	{
		public PlayerBadgeActivatedEventAggregator()
		{
			// Each instance subscribes itself to the workflow event when it is constructed.
			Workflow.EventAggregator.GetEvent<PlayerBadgeActivated>().Subscribe(OnBadgeActivated);
		}

		private void OnBadgeActivated(PlayersBadgeEventArgs e)
		{
			// The badge id serves as the data channel, so subscribers pass the badge id as dataId.
			OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
		}
	}

	/// <summary>Passes the deactivation of a player's badge on to the subscribers of that badge of that player.</summary>
	public class PlayerBadgeDeactivatedEventAggregator : PlayerDataEventAggregator
	{
		public PlayerBadgeDeactivatedEventAggregator()
		{
			Workflow.EventAggregator.GetEvent<PlayerBadgeDeactivated>().Subscribe(OnBadgeDeactivated);
		}

		private void OnBadgeDeactivated(PlayersBadgeEventArgs e)
		{
			// Same mapping as activation: the badge id is the channel and the option's game type
			// is the origin.
			OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
		}
	}
}
