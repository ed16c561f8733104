using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Database
{
	public class AliasHelper
    {
        /// <summary>
        /// Считывает статистику для нескольких игроков из кэша и объединяет.
        /// Игроки должны быть синонимами, то есть HandsCount => сложить, VPIP => посчитать (срзм Count)
        /// </summary>
        /// <param name="players"></param>
        /// <returns></returns>
        public static async Task<PlayerStatisticsData> GetPlayersPsdAsync(List<NicknameRoom> players)
        {
            // Runs the merge on a thread-pool task.
            return await Task.Factory.StartNew(() => GetPlayersPsd(players));
        }

        /// <summary>
        /// Считывает статистику для нескольких игроков из кэша и объединяет.
        /// Игроки должны быть синонимами, то есть HandsCount => сложить, VPIP => посчитать (срзм Count)
        /// </summary>
        /// <param name="players"></param>
        /// <returns></returns>
	    public static PlayerStatisticsData GetPlayersPsd(List<NicknameRoom> players)
		{
			PlayerStatisticsData psd = null;
            List<ReportHandData> cashDatas = new List<ReportHandData>();
            List<ReportHandData> tourneysDatas = new List<ReportHandData>();
		    // For a single player the cached object itself is returned, not a clone.
		    if (players.Count == 1)
		    {
		        return Workflow.Get<PsdCache>().GetPsd(players[0]);
		    }
			
            foreach (var pl in players)
            {
                var cpsd = Workflow.Get<PsdCache>().GetPsd(pl);
				if(cpsd == null)
					continue;
                if(psd == null)
				{
	                // Cloned under the entry's lock so merging never changes the cached object.
	                lock (cpsd)
	                {
		                psd = cpsd.CloneByProto();
	                }
                    // Merged stats belong to no single nickname. AliasPlayers copies the whole
                    // input list.
                    psd.Player = new NicknameRoom();
                    psd.AliasPlayers = players.ToList();
					continue;
				}
                psd.AddData(cpsd, false);
                if (cpsd.ReportData != null)
                {
                    if(cpsd.ReportData.CashDatas.Count > 0)
                        cashDatas.AddRange(cpsd.ReportData.CashDatas);
					if (cpsd.ReportData.TourneysDatas.Count>0)
                        tourneysDatas.AddRange(cpsd.ReportData.TourneysDatas);
				}
            }
            // psd stays null when the list is empty or no player is cached.
            if (cashDatas.Count > 0 || tourneysDatas.Count > 0)
                psd?.AddReportData(cashDatas, tourneysDatas);
			return psd;
		}
	}
}
