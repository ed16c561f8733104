using Xunit;
using ZenreVex.DataModel;
using ZenreVex.RangeResearch;
using Range = ZenreVex.Common.Range;

namespace CalsaLia.Tests.Stats
{
    public class RangeResearchTests
    {
        // A new range report takes all players; a base stats range chooses the players by their base stats, as the
        // report's search of players checks them (RangeReportBuildHelper's first step).
        [Fact]
        public void NewReportTakesAllPlayersAndItsBaseStatsRangeChoosesThem()
        {
            var report = new RangeReport();
            Assert.True(report.HitsAllPlayers());

            // VPIP from 40 to 100. The first stats are 5 of 10, which is 50 and inside the range;
            // the second are 2 of 10, which is 20 and outside it.
            report.BaseStatsRange.VpipRange = new Range(40, 100);
            Assert.False(report.HitsAllPlayers());
            Assert.True(report.BaseStatsRange.HitsExceptHandsRange(new BaseStats { Hands = 10, VpipOpps = 10, VpipCases = 5, PfrCases = 1 }));
            Assert.False(report.BaseStatsRange.HitsExceptHandsRange(new BaseStats { Hands = 10, VpipOpps = 10, VpipCases = 2, PfrCases = 2 }));
        }
    }
}
