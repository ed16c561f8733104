/*
 * Groups each report hand by its BbAmountInDollarsOrChips value, which is returned boxed as the
 * group key.
 */
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class BbAmountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData)
        {
            return reportHandData.BbAmountInDollarsOrChips;
        }
    }
}
