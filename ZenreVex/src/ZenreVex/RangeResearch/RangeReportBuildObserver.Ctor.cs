using System.Diagnostics;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuildObserver
    {
        /// <summary>Follows the building of a range report that looks for the players given (their count sets the progress).</summary>
        public RangeReportBuildObserver(int playersToFindCount)
        {
            // Divisor for finding progress. Zero gives an infinite or NaN percentage.
            this.playersToFindCount = playersToFindCount;
            elapsedTime = new Stopwatch();
        }
    }
}
