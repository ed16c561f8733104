/*
 * Pairs subscribers with stack-size changes, keyed by nickname and room under the
 * PlayerStacksizeInBb event id.
 */
using System;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class PlayerStacksizeDataChangedEventAggregator : PlayerDataEventAggregator<PlayerInHand>
	{
		public void Subscribe(NicknameRoom player, Action<PlayerInHand> action)
		{
			this.Subscribe((int)PlayerDataChangedEvent.PlayerStacksizeInBb, player, null, action);
		}

		public void OnStacksizeDataChanged(PlayerInHand playerInHand, Rooms room)
		{
			// Rebuilds the same NicknameRoom key that Subscribe takes, so handlers registered for
			// that nickname and room receive playerInHand.
			this.OnDataChanged(playerInHand.Nickname.ToNicknameRoom(room), (int)PlayerDataChangedEvent.PlayerStacksizeInBb, null, playerInHand);
		}
	}
}
