using System;
using System.Collections.Generic;
using Common;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
	public partial class TablesPsdCache
	{
		/// <summary>The statistics of the players at each table, built up as the table's hands are imported (PsdChanged).</summary>
		public TablesPsdCache()
		{
			TableDatas = new Dictionary<IntPtr, TablePsdCacheData>();
			absentPlayers = new List<AbsentPlayer>();
			syncRoot = new object();
			// The subscription starts here, so hands imported before the cache exists never reach
			// it.
			Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(HandlePsdChanged);
		}
	}
}
