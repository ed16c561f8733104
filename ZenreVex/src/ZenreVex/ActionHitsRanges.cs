/*
 * Checks whether a player's statistics fall inside every given stat range, loading cached
 * statistics for the nickname and room when none are supplied.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class ActionHitsRanges : IActionHitsStatRanges
    {
        public bool Hits(string nickname, List<FilterStatRange> statRanges, Rooms room, GameTypeOption gameTypeOption, PlayerStatisticsData psd)
        {
            //no ranges here
            if (statRanges.Count == 0) 
                return true;
            
            // The cache is consulted only when the caller passes no statistics.
            if (psd == null)
                psd = Workflow.Get<PsdCache>().GetPsd(new NicknameRoom
                {
                    Nickname = nickname,
                    Room = room
                });

            if (psd == null) 
                return false;

            foreach (var fsr in statRanges)
            {
                var statData = psd.GetStatDataFull(fsr.FilterId, gameTypeOption.Id);
                // A stat missing for this filter and game type counts as a miss, so a single
                // failing range rejects the player.
                if (statData == null || !StatRangesHelper.HitsStatsRange(fsr, statData.StatValue))
                    return false;
            }
            
            return true;
        }
    }
}
