/*
 * Groups each report hand by its FishCount value, which is returned boxed as the group key.
 */
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class FishCountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData)
        {
            return reportHandData.FishCount;
        }
    }
}
