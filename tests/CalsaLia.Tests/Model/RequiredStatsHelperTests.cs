using System;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Model
{
    public class RequiredStatsHelperTests
    {
        [Fact]
        public void BlindsVsStealStatsFollowTheActionAndRefuseOthers()
        {
            Assert.Equal(new[] { RequiredStats.CallToStealBBvsBTN, RequiredStats.CallToStealSBvsBTN },
                RequiredStatsHelper.GetBlindsVsStealStats(ActionTypes.Call).ToArray());
            Assert.Equal(RequiredStats.RaiseToStealBBvsBTN, RequiredStatsHelper.GetBlindsVsStealBbStat(ActionTypes.Raise));
            Assert.Equal(RequiredStats.FoldToStealSBvsBTN, RequiredStatsHelper.GetBlindsVsStealSbStat(ActionTypes.Fold));
            Assert.Throws<InvalidOperationException>(() => RequiredStatsHelper.GetBlindsVsStealStats(ActionTypes.Check));
        }
    }
}
