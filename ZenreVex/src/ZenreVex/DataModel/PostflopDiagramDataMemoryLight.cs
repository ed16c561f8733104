using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The postflop diagram of a stat: each hand of the stat with the filter groups (of the hole cards) and board groups
    /// it hit, kept as small cells (short ids of the groups) in the player's statistics.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramDataMemoryLight
    {
        /// <summary>One cell per hand and group hit, in the order the hands came (a hand inserted comes first).</summary>
        [ProtoMember(1)]
        public List<PostflopCellHandData> HandsIds;

        /// <summary>
        /// Counts distinct hands, not cells. A hand that hits 3 filter groups on 2 board groups
        /// adds 6 cells here but only 1 to TotalHands.
        /// </summary>
        [ProtoMember(2)]
        public int TotalHands;

        /// <summary>
        /// Guards HandsIds only. It has no ProtoMember, so it is not serialized.
        /// </summary>
        readonly object syncRoot = new object();

        public bool IsEmpty()
        {
            return TotalHands == 0;
        }

        /// <param name="hitedGroups">short ids of the filter groups the player's cards hit</param>
        /// <param name="hitedBoardGroups">short ids of the board groups the board hit; none: the board group 0</param>
        public void AddHand(int handId, List<ushort> hitedGroups, bool insert, bool isVsHero, List<ushort> hitedBoardGroups,
            int datePlayed, int betSizingId, double actionProfit, bool facedRaiseOrBet, bool allowHandDuplicates = false)
        {
            // A hand that hit no filter group is neither stored nor counted.
            if (hitedGroups == null || hitedGroups.Count == 0)
                return;

            // Without board groups, the hand's cells go under board group 0, so each filter group
            // it hit still gets one cell.
            var boardGroups = hitedBoardGroups != null && hitedBoardGroups.Count > 0 ? hitedBoardGroups : new List<ushort> { 0 };
            bool existingHand = false;

            lock (syncRoot)
            {
                if (HandsIds == null)
                    HandsIds = new List<PostflopCellHandData>();

                // The same hand id may come again only with another bet sizing, or when
                // allowHandDuplicates is set. It then adds cells but does not raise TotalHands.
                // The scan is linear in the number of cells.
                foreach (var cell in HandsIds)
                {
                    if (cell.HandId != handId)
                        continue;
                    if (!allowHandDuplicates && cell.BetSizingId == betSizingId)
                        throw new InvalidOperationException("trying to add duplicate into postflop data:handId = " + handId);
                    existingHand = true;
                }

                // One cell per (filter group, board group) pair: 2 filter groups on 3 board groups
                // give 6 cells.
                foreach (var group in hitedGroups)
                    foreach (var boardGroup in boardGroups)
                        HandsIds.AddOrInsert(new PostflopCellHandData(group, handId, boardGroup, isVsHero, datePlayed, betSizingId, actionProfit, facedRaiseOrBet), insert);
            }

            // A hand id is counted only the first time it is stored.
            if (!existingHand)
                TotalHands++;
        }

        /// <summary>
        /// The hands of the groups (long ids, as the filter names them), each hand in the first group it hit:
        /// the newest first when toSort; handFilter keeps only the cells it accepts.
        /// </summary>
        public PostflopDiagramDataProxy GetDataForGroups(List<int> groupsIds, Func<PostflopCellHandData, bool> handFilter = null,
            bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            var result = new PostflopDiagramDataProxy { ListCellDataProxies = new List<PostflopDiagramCellDataProxy>() };
            var idRepository = Workflow.Get<FilterGroupsIdRepository>();
            var addedHands = new HashSet<int>();

            // The cells are copied under the lock, so filtering and sorting run without holding
            // it.
            List<PostflopCellHandData> cells;
            lock (syncRoot)
                cells = HandsIds?.ToList() ?? new List<PostflopCellHandData>();

            IEnumerable<PostflopCellHandData> selected = cells
                .Where(x => handFilter == null || handFilter(x))
                .Where(x => !excludeIfFacedRaiseOrBet || !x.FacedRaiseOrBet);
            // The copy is ordered newest first by DatePlayed before it is split by group.
            if (toSort)
                selected = selected.ToList().SortBy(x => -x.DatePlayed);
            var selectedCells = selected.ToList();

            foreach (var groupId in groupsIds)
            {
                // The filter names groups by long ids, while the cells hold short ids.
                var shortId = idRepository.GetShort(groupId);
                var proxy = new PostflopDiagramCellDataProxy
                {
                    FilterGroupId = groupId,
                    FilterGroup = groupId.GetEntity<FilterGroup>(),
                    ListHitedHandsIds = new List<int>(),
                    ActionProfitsInHands = new List<double>()
                };
                result.ListCellDataProxies.Add(proxy);

                foreach (var cell in selectedCells.Where(x => x.FilterGroupId == shortId))
                {
                    // addedHands is shared by all groups, so a hand goes only to the first group
                    // in groupsIds that it hit, and result.TotalHands counts it once. The order of
                    // groupsIds therefore decides where a hand shows.
                    if (!addedHands.Add(cell.HandId))
                        continue;
                    proxy.ListHitedHandsIds.Add(cell.HandId);
                    proxy.ActionProfitsInHands.Add(cell.ActionProfit);
                    proxy.ActionProfit += cell.ActionProfit;
                    proxy.HitedHandsCount++;
                    result.TotalHands++;
                }
            }

            return result;
        }

        public PostflopDiagramDataMemoryLight AddData(PostflopDiagramDataMemoryLight data)
        {
            // Totals are summed and cells appended with no duplicate check, so adding the same
            // data twice doubles both.
            TotalHands += data.TotalHands;

            lock (syncRoot)
            {
                if (data.HandsIds != null)
                {
                    // A fresh list, so this object never shares data's list.
                    if (HandsIds == null)
                        HandsIds = data.HandsIds.ToList();
                    else
                        HandsIds.AddRange(data.HandsIds);
                }
            }

            return this;
        }

        public PostflopDiagramDataMemoryLight Clone()
        {
            // A new object holding the same totals and a new list of the same cells.
            return new PostflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
