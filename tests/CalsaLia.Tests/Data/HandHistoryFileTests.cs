/*
 * Checks that HhFromFileEnumerator splits a hand history file into hands. The test writes a file
 * holding a byte order mark, a leading marker line, two real hands and a two-line fragment, then
 * checks which hands come out and the lines each keeps. Dispose deletes the temporary file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenreVex.Import;

namespace CalsaLia.Tests.Data
{
    public class HandHistoryFileTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "calsalia_hh_" + Guid.NewGuid().ToString("N") + ".txt");

        /// <summary>
        /// Builds one hand of exactly ten lines, each ending in CRLF, so a hand read whole has ten
        /// strokes.
        /// </summary>
        private static string Hand(long number) =>
            $"PokerStars Hand #{number}:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\r\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\r\n" +
            "Seat 1: PlayerA ($2.00 in chips)\r\n" +
            "Seat 2: Hero ($1.95 in chips)\r\n" +
            "PlayerA: posts small blind $0.01\r\n" +
            "Hero: posts big blind $0.02\r\n" +
            "*** HOLE CARDS ***\r\n" +
            "PlayerA: folds\r\n" +
            "Uncalled bet ($0.01) returned to Hero\r\n" +
            "Hero collected $0.02 from pot\r\n";

        public void Dispose()
        {
            if (File.Exists(file))
                File.Delete(file);
        }

        // The import reads a room's file hand by hand: the hands stand between empty lines, a leading "*******" or
        // "File:" marker line and a fragment of fewer than five lines are not hands, and each hand keeps its lines.
        [Fact]
        public void TheFileIsReadHandByHand()
        {
            // The byte order mark comes before the marker line. The two-line fragment between the
            // hands has fewer than five lines, so only two hands should result.
            File.WriteAllText(file,
                "\uFEFF*********** # 1 **************\r\n" + Hand(230000000001) + "\r\n\r\n" +
                "Hero: sits out\r\nPlayerA: is disconnected\r\n\r\n" +
                Hand(230000000002) + "\r\n");

            using (var enumerator = new HhFromFileEnumerator(file))
            {
                // The hands are materialized into a list inside the using block, before the
                // enumerator is disposed.
                var hands = enumerator.ToHhStrokesEnumeration().Select(x => new { Text = x.Hh.ToString(), Strokes = x.Strokes.ToList() }).ToList();

                Assert.Equal(2, hands.Count);
                Assert.StartsWith("PokerStars Hand #230000000001:", hands[0].Text);
                Assert.StartsWith("PokerStars Hand #230000000002:", hands[1].Text);
                // Ten strokes match the ten lines of Hand, so the marker and blank lines are not
                // counted in it.
                Assert.Equal(10, hands[0].Strokes.Count);
                Assert.Equal("Hero collected $0.02 from pot", hands[1].Strokes.Last());
                Assert.DoesNotContain("\r", hands[0].Text);
                // The hand's text is its strokes joined with "\n", which is why the previous check
                // finds no "\r".
                Assert.Equal(string.Join("\n", hands[0].Strokes), hands[0].Text);
            }
        }
    }
}
