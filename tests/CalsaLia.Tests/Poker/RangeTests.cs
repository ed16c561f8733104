/*
 * Checks the filter and range rules of the players' report: a players filter counts as default
 * only while every range is at its widest, and ranges have closed bounds with a small tolerance,
 * an Overlaps that means covering, and descriptions rounded to the given digits.
 */
using Xunit;
using ZenreVex.Common;
using ZenreVex.Database;

namespace CalsaLia.Tests.Poker
{
    public class RangeTests
    {
        [Fact]
        public void DefaultPlayersFilterHoldsEveryRange()
        {
            // A new filter on each call, so a range changed for one check does not carry into the
            // next.
            PlayersCashFilter Filter() => new PlayersCashFilter
            {
                HandsRange = Range.ZeroToInf,
                VpipRange = Range.ZeroTo100,
                PfrRange = Range.ZeroTo100,
                WonRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
                WonEvRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
                WinRateRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
                EvWinRateRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
                WonFromHeroRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
            };

            Assert.True(Filter().IsDefault());
            var narrowed = Filter();
            narrowed.VpipRange.Right = 30;
            Assert.False(narrowed.IsDefault());
            var withMinHands = Filter();
            withMinHands.HandsRange.Left = 100;
            Assert.False(withMinHands.IsDefault());
        }

        [Fact]
        public void BoundsAreClosedAndOverlapsMeansCovers()
        {
            var range = new Range(2, 10);
            Assert.True(range.Contains(2));
            // Just past 10 still counts as inside, while 10.1 does not.
            Assert.True(range.Contains(10.0000001));
            Assert.False(range.Contains(10.1));
            Assert.True(Range.ZeroToInf.Overlaps(range));
            // (5, 11) reaches past 10, so (2, 10) does not cover it.
            Assert.False(range.Overlaps(new Range(5, 11)));
            Assert.True(range.IsOverlappedBy(new Range(0, 10)));
            Assert.Equal(new Range(0.02, 0.05), new Range(2, 5).Divide(100));
            Assert.Equal("Hands >= 10", new Range(10, double.PositiveInfinity).GetDescription("Hands", 2));
            Assert.Equal("BB: 0.5-1.33", new Range(0.5, 1.3333).GetDescription("BB", 2));
        }
    }
}
