namespace ZenreVex.DataView
{
	/// <summary>The data channels of a player's data event aggregator other than the filters' statistics.</summary>
	public enum PlayerDataChangedEvent
	{
		/// <summary>
		/// The value is passed as the dataId of a player's data channel.
		/// </summary>
		PlayerStacksizeInBb = 1
	}
}
