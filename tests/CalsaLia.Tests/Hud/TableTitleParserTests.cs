/*
 * TTPrs parses PokerStars window titles into TableTitleData: the table name before the first " -
 * ", the limit and game flags, the big blind in cents for cash tables and the buy-in in cents for
 * tournaments. ParseBuyIn can also be called on a title alone.
 */
using ClientServerCommon;
using Xunit;
using ZenreVex.Hud;

namespace CalsaLia.Tests.Hud
{
    public class TableTitleParserTests
    {
        [Fact]
        public void PokerStarsCashTitleGivesTableNameGameAndBigBlindInCents()
        {
            TableTitleData data = new TTPrs().GetData("Aenna II - $0.05/$0.10 USD - No Limit Hold'em");

            Assert.Equal("Aenna II", data.TableName);
            Assert.False(data.IsTourney);
            Assert.False(data.IsLimit);
            Assert.True(data.IsHoldem);
            // A $0.10 big blind gives 10 cents.
            Assert.Equal(10, data.BBAmount);
            // Cash tables have no buy-in, so the value is null, not 0.
            Assert.Null(data.BuyinInCents);
        }

        [Fact]
        public void PokerStarsLimitTitleHalvesTheBetToGetTheBigBlind()
        {
            TableTitleData data = new TTPrs().GetData("Ophelia - $0.10/$0.20 USD - Limit Hold'em");

            Assert.True(data.IsLimit);
            // The limit bet is $0.20, so the big blind is $0.20 / 2 = 10 cents.
            Assert.Equal(10, data.BBAmount);
        }

        [Fact]
        public void PokerStarsTournamentTitleGivesTheBuyInInsteadOfTheBlinds()
        {
            TableTitleData data = new TTPrs().GetData("$1.50 NL Hold'em [9 Max] - Blinds $10/$20 - Tournament 3012345678 Table 1");

            Assert.True(data.IsTourney);
            // A $1.50 buy-in gives 150 cents, and BBAmount stays 0 although the title shows
            // $10/$20 blinds.
            Assert.Equal(150.0, data.BuyinInCents);
            Assert.Equal(0, data.BBAmount);
        }

        [Fact]
        public void PokerStarsFreerollAndBigSundayTitlesHaveNoBuyIn()
        {
            Assert.Equal(0, new TTPrs().ParseBuyIn("Freeroll - Free Tournament 123 Table 4"));
            // The $109 after the tournament number is not taken as the buy-in.
            Assert.Equal(0, new TTPrs().ParseBuyIn("Sunday Million - Tournament 123 Table 4 - $109"));
            // A dollar amount inside the name counts: $22 gives 2200 cents.
            Assert.Equal(2200, new TTPrs().ParseBuyIn("The Big $22 - Tournament 123 Table 4"));
        }
    }
}
