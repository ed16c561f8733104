namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuilder
    {
        /// <summary>Builds range reports, telling the observer (may be null) how far it is.</summary>
        public RangeReportBuilder(IRangeReportBuildObserver observer)
        {
            // One observer serves every build run by this instance.
            _observer = observer;
        }
    }
}
