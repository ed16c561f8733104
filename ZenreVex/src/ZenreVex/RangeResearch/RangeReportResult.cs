/*
 * Pairs a report header with its computed data, which may be null.
 */
using ZenreVex.DataModel;
using JetBrains.Annotations;

namespace ZenreVex.RangeResearch
{
    public class RangeReportResult
    {
        public RangeReportResultHeader Header;
        [CanBeNull] public RangeReportResultData Data;
    }
}
