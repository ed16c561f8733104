/*
 * Text and XML hand histories are read into Hand objects, and the checks cover header data,
 * players, streets, actions and amounts won. A parsed hand is then matched against game types. A
 * settings date decides whether the XML parser counts the returned bet in the amount won. That
 * shared setting is changed and restored in a finally block, so later tests see its first value.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Parsing
{
    public class PokerStarsParsingTests
    {
        /// <summary>
        /// There are three seats at a 6-max table, with the button on seat 1. The hand has one
        /// raise, one fold, a flop call and a river bet that nobody calls, and its uncalled part
        /// goes back to Hero.
        /// </summary>
        private const string CashHand =
            "PokerStars Hand #230000000001:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($2.00 in chips)\n" +
            "Seat 2: PlayerB ($2.10 in chips)\n" +
            "Seat 3: Hero ($1.95 in chips)\n" +
            "PlayerB: posts small blind $0.01\n" +
            "Hero: posts big blind $0.02\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [Ah Kd]\n" +
            "PlayerA: raises $0.04 to $0.06\n" +
            "PlayerB: folds\n" +
            "Hero: calls $0.04\n" +
            "*** FLOP *** [2c 7s 9h]\n" +
            "Hero: checks\n" +
            "PlayerA: bets $0.08\n" +
            "Hero: calls $0.08\n" +
            "*** TURN *** [2c 7s 9h] [Kc]\n" +
            "Hero: checks\n" +
            "PlayerA: checks\n" +
            "*** RIVER *** [2c 7s 9h Kc] [3d]\n" +
            "Hero: bets $0.20\n" +
            "PlayerA: folds\n" +
            "Uncalled bet ($0.20) returned to Hero\n" +
            "Hero collected $0.29 from pot\n" +
            "Hero: doesn't show hand\n" +
            "*** SUMMARY ***\n" +
            "Total pot $0.29 | Rake $0\n" +
            "Board [2c 7s 9h Kc 3d]\n" +
            "Seat 1: PlayerA (button) folded on the River\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\n" +
            "Seat 3: Hero (big blind) collected ($0.29)\n";

        [Fact]
        public void CashHandIsReadIntoAHand()
        {
            var hand = Hand.FromHandHistoryUnprocessed(new StringBuilder(CashHand));

            Assert.Equal(Rooms.PokerStars, hand.Room);
            Assert.Equal(230000000001L, hand.GameNumber);
            // The header carries two time stamps, and the expected value is the clock time of the
            // bracketed second one.
            Assert.Equal(new System.DateTime(2021, 11, 20, 10, 15, 30), hand.ParseResult.DatePlayed);
            Assert.Equal("Aalbert II", hand.TableName);
            // The size comes from "6-max", not from the three seats that are listed.
            Assert.Equal(6, hand.TableSize);
            Assert.Equal(1, hand.ButtonSeatNmb);
            Assert.Equal(0.01, hand.SBAmount, 6);
            Assert.Equal(0.02, hand.BBAmount, 6);
            Assert.Equal(Currencies.Dollar, hand.Currency);

            // Players come out in seat order, with the stacks read from the "in chips" amounts.
            Assert.Equal(new[] { "PlayerA", "PlayerB", "Hero" }, hand.Players.Select(x => x.Nickname));
            Assert.Equal(new[] { 2.0, 2.1, 1.95 }, hand.Players.Select(x => x.InitialStacksize));
            Assert.Equal("Hero", hand.HeroPlayer.Nickname);
            Assert.Equal("AhKd", hand.HeroPlayer.PocketCards.AbbreviationAhJs);
            Assert.True(hand.FindPlayer("PlayerB").PostedSmallBlindFirst);
            Assert.Equal(0.02, hand.FindPlayer("Hero").PostedBigBlindAmount, 6);

            // Preflop counts as a street, so four streets are read from the three card deals.
            Assert.Equal(new[] { Streets.Preflop, Streets.Flop, Streets.Turn, Streets.River }, hand.StreetDatas.Select(x => x.Street).ToArray());
            // The river board is all five cards joined together, without the brackets or spaces of
            // the text.
            Assert.Equal("2c7s9hKc3d", hand.ParseResult.GetStreetData(Streets.River).Board);
            // The invariant culture keeps '.' as the decimal mark. An action with a null Amount
            // prints nothing, which leaves the trailing space seen in the checks and folds.
            var actions = hand.ParseResult.Actions()
                .Select(x => $"{x.Street} {x.Nickname} {x.Type} {x.Amount?.ToString(CultureInfo.InvariantCulture)}").ToList();
            // A raise keeps its "to" total of 0.06, not the 0.04 added, while calls keep the
            // amount put in. Blind posts, the returned bet and the collected pot are not listed
            // among the actions.
            Assert.Equal(new[]
            {
                "Preflop PlayerA Raise 0.06", "Preflop PlayerB Fold ", "Preflop Hero Call 0.04",
                "Flop Hero Check ", "Flop PlayerA Bet 0.08", "Flop Hero Call 0.08",
                "Turn Hero Check ", "Turn PlayerA Check ",
                "River Hero Bet 0.2", "River PlayerA Fold ",
            }, actions);

            var hero = hand.FindPlayer("Hero");
            // The collected 0.29 is expected here even though Hero does not show.
            Assert.Equal(0.29, hero.PotWonAtSd, 6);
            // The returned bet comes from the "Uncalled bet" line.
            Assert.Equal(0.2, hero.ReturnedBet, 6);
            Assert.Equal(0, hand.FindPlayer("PlayerA").PotWonAtSd);
        }

        // A capped hand falls in a cap game type of no limit or pot limit, not in the plain one; the two are not equal.
        [Fact]
        public void ACappedHandMatchesItsCapGameType()
        {
            var hand = Hand.FromHandHistoryUnprocessed(new StringBuilder(CashHand));
            // The cap flag is set by hand after parsing, because the text itself does not carry
            // it.
            hand.IsCap = true;

            Assert.True(new GameType { IsCap = true }.Hits(hand));
            Assert.False(new GameType().Hits(hand));
            // A default game type is not equal to one whose IsNoLimitOrPotLimit is false.
            Assert.False(new GameType().Equals(new GameType { IsNoLimitOrPotLimit = false }));
        }

        /// <summary>
        /// This XML hand has two players, a start date, and a blinds round followed by a betting
        /// round.
        /// </summary>
        private const string IPokerHand =
            "<root><session sessioncode=\"1\"><general><gametype>Holdem NL $0.02/$0.04</gametype><nickname>Hero</nickname>" +
            "<tablename>Table 1</tablename><tablecurrency>USD</tablecurrency></general>" +
            "<game gamecode=\"5000000001\"><general><startdate>2020-06-01 12:00:00</startdate><players>" +
            "<player seat=\"1\" name=\"Hero\" chips=\"$4\" dealer=\"1\" win=\"$0.08\"/>" +
            "<player seat=\"2\" name=\"Villain\" chips=\"$4\" dealer=\"0\" win=\"$0\"/></players></general>" +
            "<round no=\"0\"><action no=\"1\" player=\"Hero\" type=\"1\" sum=\"$0.02\"/>" +
            "<action no=\"2\" player=\"Villain\" type=\"2\" sum=\"$0.04\"/></round>" +
            "<round no=\"1\"><cards type=\"Pocket\" player=\"Hero\">HA SK</cards>" +
            "<action no=\"3\" player=\"Hero\" type=\"3\" sum=\"$0.02\"/><action no=\"4\" player=\"Villain\" type=\"4\" sum=\"$0\"/></round>" +
            "</game></session></root>";

        // iPoker's amount won leaves out the returned bet in the window of dates the settings give, and holds it elsewhere.
        [Fact]
        public void IPokerHandsInTheSettingsWindowWinWithoutTheReturnedBet()
        {
            // The options object is shared program settings, so the old start date is saved first
            // and put back in the finally block.
            var options = ConfigCustomOptions.I;
            var start = options.IPokerAmountWonExcludesReturnedBetStartDate;
            options.IPokerAmountWonExcludesReturnedBetStartDate = new System.DateTime(2020, 1, 1);
            try
            {
                // The hand starts after the start date, so its amount won leaves out the returned
                // bet.
                Assert.False(new IPokerParser().Parse(new StringBuilder(IPokerHand), null).PotWonIncludesReturnedBet);
                // The Replace moves the hand one year back, before the start date, so the returned
                // bet is counted in the amount won.
                Assert.True(new IPokerParser().Parse(new StringBuilder(IPokerHand.Replace("2020-06-01", "2019-06-01")), null).PotWonIncludesReturnedBet);
            }
            finally
            {
                options.IPokerAmountWonExcludesReturnedBetStartDate = start;
            }
        }
    }
}
