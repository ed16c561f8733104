/*
 * Groups postflop diagram hands by cell and answers lookups over them. Each cell proxy owns a list
 * of hit hand ids. Queries flatten those lists, optionally capped per cell, and tag every id with
 * its cell's filter group through GetGroupForHand. Some variants load full hands through
 * HandsFromDatabaseProvider, and others return bare ids. Per-group lookups match on FilterGroupId
 * and return null when no cell has that id.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataModel
{
    public class PostflopDiagramDataProxy
    {
        public List<PostflopDiagramCellDataProxy> ListCellDataProxies;
        public int TotalHands;
        public StatData StatData;

        public FilterGroup GetGroupForHand(int handId)
        {
            // Scans every cell on each call, so grouping n hands costs n full scans. A hand id
            // found in two cells makes SingleOrDefault throw.
            PostflopDiagramCellDataProxy cellData = ListCellDataProxies.SingleOrDefault(cellData2 => cellData2.ListHitedHandsIds.Contains(handId));
            if (cellData == null)
                return null;

            return cellData.FilterGroup;
        }

        public IEnumerable<HandGrouped> GetAllHandsGrouped()
        {
            return HandsFromDatabaseProvider.ToHandsFromDatabase(ListCellDataProxies.SelectMany(x => x.ListHitedHandsIds))
                .Select(x => new HandGrouped(x, GetGroupForHand(x.IdInDatabase)));
        }

        public IEnumerable<HandIdGrouped> GetAllHandsIdsGrouped()
        {
            return ListCellDataProxies.SelectMany(x => x.ListHitedHandsIds)
                .Select(x => new HandIdGrouped(x, GetGroupForHand(x)));
        }

        public IEnumerable<HandGrouped> GetHandsGrouped(int maxHandsPerGroup)
        {
            // Take caps each cell separately: with maxHandsPerGroup 2 and cells of 5 and 1 hands,
            // three ids are loaded.
            return HandsFromDatabaseProvider.ToHandsFromDatabase(ListCellDataProxies.SelectMany(x => x.ListHitedHandsIds.Take(maxHandsPerGroup)))
                .Select(x => new HandGrouped(x, GetGroupForHand(x.IdInDatabase)));
        }

        public IEnumerable<HandGrouped> GetHandsForGroup(int filterGroupId)
        {
            var ts = ListCellDataProxies.FirstOrDefault(x => x.FilterGroupId == filterGroupId);
            // Returns null rather than an empty sequence when no cell carries filterGroupId.
            return ts?.ListHitedHandsIds.ToHandsFromDatabase().Select(x => new HandGrouped(x, GetGroupForHand(x.IdInDatabase)));
        }

        public IEnumerable<HandIdGrouped> GetHandsIdsForGroup(int filterGroupId)
        {
            var ts = ListCellDataProxies.FirstOrDefault(x => x.FilterGroupId == filterGroupId);
            return ts?.ListHitedHandsIds.Select(x => new HandIdGrouped(x, GetGroupForHand(x)));
        }

        public List<double> GetActionProfits(int filterGroupId)
        {
            return ListCellDataProxies.FirstOrDefault(x => x.FilterGroupId == filterGroupId)?.ActionProfitsInHands;
        }

        public PostflopDiagramCellDataProxy GetCellDataProxy(int filterGroupId)
        {
            return ListCellDataProxies.FirstOrDefault(x => x.FilterGroupId == filterGroupId);
        }
    }
}
