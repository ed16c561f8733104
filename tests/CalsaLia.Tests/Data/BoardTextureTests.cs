using Xunit;
using ZenreVex;
using ZenreVex.Model;

namespace CalsaLia.Tests.Data
{
    public class BoardTextureTests
    {
        // The board filters read a hand's board as masks: the flop's high cards, suits and connectedness,
        // the turn's pairing and suits, the river's made straight; a street not dealt gives no mask.
        [Fact]
        public void TheBoardOfAHandGivesTheMasksOfItsStreets()
        {
            var flop = new Board("9h8h7c");
            var flopMask = BoardToMaskConverter.GetFlopMask(flop);
            Assert.True(flopMask.HasFlag(FlopBoard.HighCard9));
            Assert.True(flopMask.HasFlag(FlopBoard.SecondCard8));
            Assert.True(flopMask.HasFlag(FlopBoard.ExactlyTwoCardsOfOneSuit));
            Assert.True(flopMask.HasFlag(FlopBoard.AllThreeCardsInARow));
            Assert.Equal(default(TurnBoard), BoardToMaskConverter.GetTurnMask(flop));

            var turn = BoardToMaskConverter.GetTurnMask(new Board("Kd9h9c5s"));
            Assert.True(turn.HasFlag(TurnBoard.xxyz));
            Assert.True(turn.HasFlag(TurnBoard.FourDifferentSuitOnBoard));
            Assert.False(turn.HasFlag(TurnBoard.TurnIsAnOverCard));

            var river = BoardToMaskConverter.GetRiverMask(new Board("Ah2c3d4s5h"));
            Assert.True(river.HasFlag(RiverBoard.StraightOnBoard));
            Assert.False(river.HasFlag(RiverBoard.FourCardsInARow));
        }

        // A paired flop is told by its pair and has two distinct ranks only; a full house on the river is xxxyy, not xxyyz.
        [Fact]
        public void PairedBoardsAreToldApart()
        {
            var pairedFlop = new Board("7h7c2d");
            Assert.True(pairedFlop.IsFlopPaired(out int pair, out _));
            Assert.Equal(7, pair);
            Assert.Null(pairedFlop.FlopThirdCard);

            var river = BoardToMaskConverter.GetRiverMask(new Board("7h7c7d2s2h"));
            Assert.True(river.HasFlag(RiverBoard.xxxyy));
            Assert.False(river.HasFlag(RiverBoard.xxyyz));
        }
    }
}
