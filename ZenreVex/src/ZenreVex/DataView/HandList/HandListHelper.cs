/*
 * Picks how a diagram's hands are grouped from configured thresholds: below the minimum, all hands
 * come back grouped; above the maximum, null; otherwise groups of a configured size.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using System.Collections.Generic;

namespace ZenreVex.DataView.HandList
{
    public class HandListHelper
    {
        public static IEnumerable<HandGrouped> GetHandsGrouped(PostflopDiagramDataProxy data)
        {
            if (data == null)
                return null;

            if (ConfigPopupsOnStats.I.MinHandsCountToGroup > data.TotalHands)
                return data.GetAllHandsGrouped();

            if (data.TotalHands > ConfigPopupsOnStats.I.MaxHandsCountToGroup)
                return null;

            // Totals equal to either threshold reach here, e.g. with min 10, a total of 10 gets
            // fixed-size groups.
            return data.GetHandsGrouped(ConfigPopupsOnStats.I.HandsPerGroup);
        }
    }
}
