using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;

namespace ZenreVex.Hud
{
	public partial class TablePsdCacheData
	{
		/// <summary>The statistics of the players at one table, by nickname.</summary>
		public TablePsdCacheData(TablePsdCacheId tableId)
		{
			TableId = tableId;
			Datas = new Dictionary<string, PlayerStatisticsData>();
			syncRoot = new object();
			// The repository is fetched from Workflow when each table's data is created, so it
			// must be registered before the first hand.
			playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
		}
	}
}
