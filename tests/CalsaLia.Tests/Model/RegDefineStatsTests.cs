/*
 * Vpip and Pfr are whole percents of the hands played, and a record with no hands reads 100 for
 * both.
 */
using Xunit;
using ZenreVex.DataModel;

namespace CalsaLia.Tests.Model
{
    public class RegDefineStatsTests
    {
        [Fact]
        public void VpipAndPfrArePercentsOfHandsRoundedAndAPlayerWithoutHandsCountsAsLoose()
        {
            var stats = new RegDefineStats { Hands = 30, HandsVpip = 7, HandsPfr = 5 };
            // 7 of 30 hands is 23.3 percent, which rounds to 23, and 5 of 30 is 16.7, which rounds
            // to 17.
            Assert.Equal(23, stats.Vpip, 6);
            Assert.Equal(17, stats.Pfr, 6);

            var unknown = new RegDefineStats();
            Assert.Equal(100, unknown.Vpip);
            Assert.Equal(100, unknown.Pfr);
        }
    }
}
