using ZenreVex.Model;

namespace ZenreVex.RangeResearch;

public partial class RangeReport
{
    /// <summary>A report of all players: any base stats, no expression over their stats (HitsAllPlayers).</summary>
    public RangeReport()
    {
        // A default range makes FindPlayers skip all base-stats lookups.
        BaseStatsRange = new BaseStatsRange();
        Expression = new StatisticalExpression(string.Empty);
    }
}
