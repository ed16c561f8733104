using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// Gives a player's statistics (his PlayerStatisticsData): from the database or the cache in front of it.
	/// </summary>
	public interface IPlayerStatisticsDataProvider
	{
		/// <summary>
		/// Each player is keyed by nickname and room together.
		/// </summary>
		PlayerStatisticsData GetPsd(NicknameRoom player);
	}
}
