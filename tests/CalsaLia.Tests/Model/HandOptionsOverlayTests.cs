/*
 * A dictionary of hand option parameters is built into the overlay helper's typed filters, and
 * player counts seen on the flop are mapped into the groups those filters use. A parameter missing
 * from the dictionary comes out null or as an open range, depending on the filter.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Model
{
    public class HandOptionsOverlayTests
    {
        [Fact]
        public void HandOptionsBecomeRangesOpenOnTheSideNotGivenAndFlagsOnlyWhenSet()
        {
            var helper = new HandOptionsParametersOverlayHelper(new Dictionary<HandOptionParameters, double>
            {
                { HandOptionParameters.BBLeft, 0.5 },
                { HandOptionParameters.AnteRight, 2 },
                { HandOptionParameters.HeroOnBb, 1 },
                { HandOptionParameters.IsZoom, 0 },
                { HandOptionParameters.BuyInHiddenRight, 30 },
                { HandOptionParameters.PlayersPosition, (double)(Positions.BTN | Positions.CO) },
            }).Build();

            Assert.Equal(0.5, helper.BigBlindRange.Left);
            // Only the left bound was given, so the right one stays open at positive infinity.
            Assert.True(double.IsPositiveInfinity(helper.BigBlindRange.Right));
            // Only the right bound was given, so the left one starts at zero.
            Assert.Equal(0, helper.AnteRange.Left);
            Assert.Equal(2, helper.AnteRange.Right);
            // No chip sum bound was given, so there is no range at all.
            Assert.Null(helper.ChipsumRange);
            Assert.True(helper.HeroOnBB);
            Assert.False(helper.IsZoom);
            Assert.Null(helper.HeroOnSB);
            // This range was not given either, yet it is not null like the chip sum range: it
            // reads as zero to infinity.
            Assert.True(helper.BBHiddenRange.IsZeroToInf);
            Assert.Equal(30, helper.BuyInHiddenRange.Right);
            // The flags enum goes into the dictionary cast to a double and comes back as the same
            // combination of flags.
            Assert.Equal(Positions.BTN | Positions.CO, helper.PlayersPosition);
        }

        [Fact]
        public void PlayersSeenOnFlopCountInGroupsAndANegativeCountIsRefused()
        {
            Assert.Equal(PlayersCountOnFlop.None, 0.ToPlayersCountOnFlop());
            Assert.Equal(PlayersCountOnFlop.Two, 1.ToPlayersCountOnFlop());
            Assert.Equal(PlayersCountOnFlop.Three, 3.ToPlayersCountOnFlop());
            Assert.Equal(PlayersCountOnFlop.FourOrMore, 9.ToPlayersCountOnFlop());
            // A negative count has no group, so the conversion throws.
            Assert.Throws<InvalidOperationException>(() => (-1).ToPlayersCountOnFlop());
        }
    }
}
