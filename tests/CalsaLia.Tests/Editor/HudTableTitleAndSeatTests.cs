using ClientServerCommon;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;

namespace CalsaLia.Tests.Editor
{
    public class HudTableTitleAndSeatTests
    {
        [Fact]
        public void IPokerCashTitleGivesTheTableNameBeforeTheFirstBar()
        {
            // iPoker titles split on " | ": the table name is the text before the first bar, and
            // the currency signs of the stakes play no part in it.
            TableTitleData data = new TableTitleParserIPoker().GetData("Cashmere | NL Hold'em | €0.02/€0.04");

            Assert.Equal("Cashmere", data.TableName);
            Assert.False(data.IsTourney);
            Assert.False(data.IsZoom);
            Assert.False(data.IsLimit);
            Assert.True(data.IsHoldem);
        }

        [Fact]
        public void IPokerSpeedOmahaTournamentTitleSetsZoomOmahaAndTourney()
        {
            // The name keeps its "Speed" word even though the title counts as zoom.
            TableTitleData data = new TableTitleParserIPoker().GetData("Speed Bremen | PL Omaha Hi | Level 3");

            Assert.Equal("Speed Bremen", data.TableName);
            Assert.True(data.IsZoom);
            Assert.True(data.IsTourney);
            Assert.True(data.IsOmaha);
            Assert.False(data.IsHoldem);
        }

        [Theory]
        [InlineData(7, 9, 2, 5)]   // the hero's seat moves to the preferred seat
        [InlineData(1, 9, 2, 8)]   // seats before the offset wrap round to the end of the table
        [InlineData(5, 6, -2, 1)]  // a negative offset wraps past the last seat to the first
        public void HudSeatIsTheTableSeatTurnedByTheOffsetRoundTheTable(int seat, int tableSize, int offset, int expected)
        {
            // Seats count from 1. The offset is taken from the seat and the result wrapped into
            // 1..tableSize: 7 − 2 gives 5, 1 − 2 in 9 seats gives 8, and 5 + 2 in 6 seats gives 1.
            Assert.Equal(expected, SeatNmbHelper.Offset(seat, tableSize, offset));
        }
    }
}
