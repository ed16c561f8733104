/*
 * Publishes per-player dynamic display data. Subscribe and Publish both pass 0 and null for the
 * base aggregator's other keys, so the player is the only key that varies.
 */
using ZenreVex.Poker;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class DisplayDataChangedEventAggregator : PlayerDataEventAggregator<PlayerDynamicDisplayData>
	{
		public void Subscribe(NicknameRoom player, System.Action<PlayerDynamicDisplayData> action)
		{
			Subscribe(0, player, null, action);
		}
		
		public void Publish(PlayerDynamicDisplayData playerDynamicDisplayData)
		{
			OnDataChanged(playerDynamicDisplayData.Player, 0, null, playerDynamicDisplayData);
		}
	}
}
