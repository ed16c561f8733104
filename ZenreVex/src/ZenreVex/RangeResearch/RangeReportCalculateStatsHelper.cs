/*
 * Runs one stored hand history through the filter graph and adds the per-filter statistics to the
 * shared Psd for a range report. Each hand is handled in one of two ways. It is either processed
 * for every seated player, or it gets a cheap light parse first and is fully parsed only when one
 * of the requested players sat at the table. Psd is never reset here, so one instance keeps
 * accumulating stats across every hand passed to ProcessHandHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Import;
using ZenreVex.Import.Entities;
using ZenreVex.Poker;
using JetBrains.Annotations;

namespace ZenreVex.RangeResearch
{
    public class RangeReportCalculateStatsHelper
    {
        private readonly List<FilterCheckProxy> filters;
        private readonly FiltersGraph filtersGraph;
        private readonly List<FilterGroupProxy> filterGroups;
        private readonly bool calculateForAllPlayers;
        private readonly HashSet<NicknameRoom> players;
        private readonly GameTypeOption gameTypeOption;

        public readonly PlayerStatisticsData Psd = new PlayerStatisticsData();
        private readonly BuildStatsDataHelper helper = new BuildStatsDataHelper();

        public RangeReportCalculateStatsHelper(FiltersGraph filtersGraph, List<FilterGroupProxy> filterGroups, bool calculateForAllPlayers, HashSet<NicknameRoom> players, GameTypeOption gameTypeOption)
        {
            this.filtersGraph = filtersGraph;
            this.filterGroups = filterGroups;
            this.calculateForAllPlayers = calculateForAllPlayers;
            this.players = players;
            this.gameTypeOption = gameTypeOption;
        }

        [CanBeNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<HitCaseOpp> ProcessHandHistory(HandHistoryFromDb hhData)
        {
            // The strokes are computed once and shared by the light parse and by both calls to
            // Hand.FromDatabaseHh.
            var strokes = hhData.Hh.RemoveBOM().GetStrokes();
            BuildStatsHandData result = null;

            if (calculateForAllPlayers)
            {
                Hand h = Hand.FromDatabaseHh(hhData.HhDatabaseId, hhData.Room, hhData.Hh, null, strokes);
                if (h == null) return null;
                // This branch passes a null player list to GetBuildStatsHandData, while the other
                // branch passes the matched players.
                result = helper.GetBuildStatsHandData(h, filterGroups, filtersGraph, null);
                // The game-type check runs after the stats are built, but returning here skips
                // FillForHero, so a hand of another game type adds nothing to Psd.
                if (!gameTypeOption.GameType.Hits(h)) return null;
                FillForHero(result);
            }
            else
            {
                // If the light parse yields no player list, result stays null and the method
                // returns null below.
                List<PlayerLightParseData> heroesStatusData = ParseLightHelper.ParseLightOrCatch(hhData.Hh, hhData.Room, strokes)?.PlayersParseData;
                if (heroesStatusData != null)
                {
                    // Keeps only players whose nickname, paired with this hand's room, is in the
                    // requested set; the full parse below runs only when at least one of them
                    // matches.
                    List<PlayerLightParseData> pldHeroes = heroesStatusData.Where(x => players.Contains(x.Nickname.ToNicknameRoom(hhData.Room))).ToList();
                    if (pldHeroes.Count > 0)
                    {
                        Hand hand = Hand.FromDatabaseHh(hhData.HhDatabaseId, hhData.Room, hhData.Hh, null, strokes);
                        if (hand == null) return null;
                        // Maps each matched light-parse entry to its player in the fully parsed
                        // hand.
                        result = helper.GetBuildStatsHandData(hand, filterGroups, filtersGraph, pldHeroes.ToList(x => hand.FindPlayer(x.Nickname)));
                        if (!gameTypeOption.GameType.Hits(hand)) return null;
                        FillForHero(result);
                    }
                }
            }

            // By this point Psd has already been updated, and the hit-case list is returned only
            // when the graph holds exactly one filter. With two filters, for example, the stats
            // still count but the caller gets null.
            if (filtersGraph.FiltersCount != 1) return null;
            if(result == null) return null;
            List<PlayerCheckData> playerDatas = result.PlayerDatas;
            // For each player this takes the HitCaseOpp of the first filter entry, drops nulls,
            // and keeps only those with Opp set.
            return playerDatas?.Select(x => x.FilterDatas?.Values.Select(y => y.HitCaseOpp).FirstOrDefault()).NotNull().Where(x => x.Opp).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillForHero(BuildStatsHandData handData)
        {
            if (handData != null)
            {
                // Players that ConfigHeronames reports as heroes are skipped, and every other
                // player's filter results are merged into Psd. They are keyed by filter key and
                // this report's game-type id.
                foreach (PlayerCheckData playerData in handData.PlayerDatas.Where(x => !ConfigHeronames.I.IsHero(x.Player.Nickname, x.Player.Room)))
                {
                    foreach (KeyValuePair<int, CheckFilterData> filterData in playerData.FilterDatas)
                        Psd.UpdateFilterStat(Psd.GetFilterStatDataOrCreate(filterData.Key, gameTypeOption.Id), filterData.Value, true);
                }
            }
        }
    }
}
