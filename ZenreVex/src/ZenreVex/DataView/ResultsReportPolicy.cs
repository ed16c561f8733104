/*
 * Groups report hands by the game type that ReportGameType builds from each hand's data.
 */
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class ResultsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData)
        {
            return ReportGameType.FromReportHandData(reportHandData);
        }
    }
}
