using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
	public partial class TablePsdCacheData
	{
		public TablePsdCacheId TableId;

		/// <summary>
		/// Keyed by nickname. This class reads and writes it only while holding syncRoot.
		/// </summary>
		public Dictionary<string, PlayerStatisticsData> Datas;

		private readonly object syncRoot;

		private readonly PlayersBaseStatsRepository playersBaseStatsRepository;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerStatisticsData FindData(string nickname)
		{
			PlayerStatisticsData playerStatisticsData;
			lock (syncRoot)
			{
				PlayerStatisticsData playerStatisticsData2 = null;
				Datas.TryGetValue(nickname, out playerStatisticsData2);
				playerStatisticsData = playerStatisticsData2;
			}
			return playerStatisticsData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateData(string nickname, PlayerCheckData playerCheckData, Hand hand)
		{
			if (nickname == null)
			{
				throw new ArgumentNullException("nickname");
			}
			if (playerCheckData == null)
			{
				throw new ArgumentNullException("playerCheckData");
			}
			lock (syncRoot)
			{
				// Monitor locks are reentrant, so calling FindData while already holding syncRoot
				// does not deadlock.
				PlayerStatisticsData playerStatisticsData = FindData(nickname);
				if (playerStatisticsData == null)
				{
					playerStatisticsData = new PlayerStatisticsData
					{
						Player = playerCheckData.Player
					};
					// Player is set only when the entry is first created; later hands add to the
					// same object.
					Datas.Add(nickname, playerStatisticsData);
				}
				PlayerInHand playerInHand = hand.FindPlayer(nickname);
				BuildStatsHelper.UpdateFiltersData(playerStatisticsData, playerCheckData, hand, true);
				BuildStatsHelper.UpdateCashWinData(playerStatisticsData, playerInHand, hand);
				BuildStatsHelper.UpdateReportHandData(playerStatisticsData, playerInHand, hand, playersBaseStatsRepository);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveData(string nickname)
		{
			lock (syncRoot)
			{
				Datas.RemoveIfExists(nickname);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemovedLeavedPlayers(List<string> nicknames)
		{
			lock (syncRoot)
			{
				// Keeps only the listed nicknames, so an empty list clears the whole cache.
				// List.Contains makes the cost entries times list length.
				Datas.RemoveAll((KeyValuePair<string, PlayerStatisticsData> kv) => !nicknames.Contains(kv.Key));
			}
		}
	}
}
