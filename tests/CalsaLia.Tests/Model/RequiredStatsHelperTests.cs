using System;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Model
{
    public class RequiredStatsHelperTests
    {
        // The call cell's odds are counted with the blinds' folds too (BlindsToStealBbSbViewLogical): it asked for the
        // calls only, and a HUD with no fold cell showed no call odds.
        [Fact]
        public void BlindsVsStealStatsFollowTheActionAndRefuseOthers()
        {
            // The order is BB call, SB call, BB fold, SB fold, and the array comparison depends on
            // it.
            Assert.Equal(new[] { RequiredStats.CallToStealBBvsBTN, RequiredStats.CallToStealSBvsBTN, RequiredStats.FoldToStealBBvsBTN, RequiredStats.FoldToStealSBvsBTN },
                RequiredStatsHelper.GetBlindsVsStealStats(ActionTypes.Call).ToArray());
            Assert.Equal(RequiredStats.RaiseToStealBBvsBTN, RequiredStatsHelper.GetBlindsVsStealBbStat(ActionTypes.Raise));
            Assert.Equal(RequiredStats.FoldToStealSBvsBTN, RequiredStatsHelper.GetBlindsVsStealSbStat(ActionTypes.Fold));
            // An action with no steal stat, such as Check, throws rather than giving a default.
            Assert.Throws<InvalidOperationException>(() => RequiredStatsHelper.GetBlindsVsStealStats(ActionTypes.Check));
        }
    }
}
