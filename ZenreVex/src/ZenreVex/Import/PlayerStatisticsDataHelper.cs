/*
 * Merges each filter check result into the player's stat for that filter id and the hand's game
 * type option, creating the stat if missing.
 */
using ZenreVex.DataModel;

namespace ZenreVex.Import
{
	public class PlayerStatisticsDataHelper
	{
		public static void SaveCheckData(PlayerStatisticsData psd, PlayerCheckData playerCheckData)
		{
			foreach (var data in playerCheckData.FilterDatas)
			{
				var filterStatData = psd.GetFilterStatDataOrCreate(data.Key, data.Value.Hand.GameTypeOption.Id);

				psd.UpdateFilterStat(filterStatData, data.Value);
			}
		}
	}
}
