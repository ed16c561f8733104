/*
 * Parses a fixed-limit hand history from text and checks the game title built from it. The history
 * is turned into a Hand, then into HandPlotInfo, whose GameTypeString is compared with the
 * expected text.
 */
using System.Text;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>The hand details' title: the game type and its stakes.</summary>
    public class HandPlotInfoTests
    {
        /// <summary>
        /// The header carries the limit stakes, 0.10 small bet and 0.20 big bet, which the title
        /// must reflect.
        /// </summary>
        private const string LimitHand =
            "PokerStars Hand #230000000002:  Hold'em Limit ($0.10/$0.20 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($4.00 in chips)\n" +
            "Seat 2: PlayerB ($4.10 in chips)\n" +
            "Seat 3: Hero ($3.95 in chips)\n" +
            "PlayerB: posts small blind $0.05\n" +
            "Hero: posts big blind $0.10\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [Ah Kd]\n" +
            "PlayerA: raises $0.10 to $0.20\n" +
            "PlayerB: folds\n" +
            "Hero: calls $0.10\n" +
            "*** FLOP *** [2c 7s 9h]\n" +
            "Hero: checks\n" +
            "PlayerA: bets $0.10\n" +
            "Hero: folds\n" +
            "Uncalled bet ($0.10) returned to PlayerA\n" +
            "PlayerA collected $0.45 from pot\n" +
            "PlayerA: doesn't show hand\n" +
            "*** SUMMARY ***\n" +
            "Total pot $0.45 | Rake $0\n" +
            "Board [2c 7s 9h]\n" +
            "Seat 1: PlayerA (button) collected ($0.45)\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\n" +
            "Seat 3: Hero (big blind) folded on the Flop\n";

        // A $0.10/$0.20 limit game is shown with its small bet and big bet.
        [Fact]
        public void LimitStakesShowTheBigBet()
        {
            // The hand is built from a StringBuilder, and the test passes a RegHelper_EveryoneFish
            // instance as iRegHelper. The second argument to FromHand is null.
            var info = HandPlotInfo.FromHand(Hand.FromHandHistoryOrThrow(new StringBuilder(LimitHand), iRegHelper: new RegHelper_EveryoneFish()), null);

            // The stakes appear without currency signs or trailing zeros, and the limit game is
            // labelled LIM before the game name.
            Assert.Equal("0.1/0.2 LIM Texas Hold'em", info.GameTypeString);
        }
    }
}
