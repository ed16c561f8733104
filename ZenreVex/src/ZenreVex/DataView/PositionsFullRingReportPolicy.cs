/*
 * Groups each report hand by its Position exactly as stored, with no seats merged.
 */
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class PositionsFullRingReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData)
        {
            return reportHandData.Position;
        }
    }
}
