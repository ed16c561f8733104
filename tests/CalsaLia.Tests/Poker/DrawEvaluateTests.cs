/*
 * Pocket cards and a board are evaluated for flush draws, backdoors, open-ended straight draws and
 * gutshots. The StraightDraw flag is set only for the open-ended case.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Poker
{
    public class DrawEvaluateTests
    {
        /// <summary>
        /// Each card is two characters, and an odd trailing character is dropped by the integer
        /// division.
        /// </summary>
        private static List<Card> Cards(string str) =>
            Enumerable.Range(0, str.Length / 2).Select(i => new Card(str.Substring(i * 2, 2))).ToList();

        private static DrawEvaluationResult Draws(string pocket, string board) =>
            new DrawEvaluate_Holdem(Cards(pocket), Cards(board)).Evaluate();

        [Fact]
        public void FlushDrawsAreFoundWithTheirAceAndBackdoors()
        {
            // Four hearts with the ace of hearts among them make a flush draw that is ace high.
            var flushDraw = Draws("AhTh", "2h7h9c");
            Assert.True(flushDraw.FlushDraw);
            Assert.True(flushDraw.AhighInFDro);

            // Only three hearts are out on the flop, so this is a backdoor and not a flush draw.
            var backdoor = Draws("KhTh", "2h7c9c");
            Assert.False(backdoor.FlushDraw);
            Assert.True(backdoor.Backdoor);
        }

        [Fact]
        public void StraightDrawsTellOpenEndersFromGutshots()
        {
            // 9-8-7-6 is open at both ends, so it is a straight draw and not a gutshot.
            var openEnder = Draws("9h8d", "7c6s2h");
            Assert.True(openEnder.StraightDraw);
            Assert.False(openEnder.Gutshot);

            // 9-8 with 6-5 needs a 7 in the middle, which is a gutshot only.
            var gutshot = Draws("9h8d", "6c5s2h");
            Assert.False(gutshot.StraightDraw);
            Assert.True(gutshot.Gutshot);

            var nothing = Draws("Kh2d", "8c5s3h");
            Assert.False(nothing.StraightDraw || nothing.Gutshot || nothing.FlushDraw);

            var broadwayGutshot = Draws("KhQd", "AcJs9h"); // only a ten makes a straight, with the ace or with the nine
            Assert.False(broadwayGutshot.StraightDraw);
            Assert.True(broadwayGutshot.Gutshot);
        }
    }
}
