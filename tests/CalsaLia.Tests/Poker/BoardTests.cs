/*
 * Board strings are read into Board objects, and those boards are turned into flop, turn and river
 * flag masks: top cards, suits, pairing, connectedness and straights.
 */
using Xunit;
using ZenreVex;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Poker
{
    public class BoardTests
    {
        [Fact]
        public void FlopMaskReadsHighCardsSuitsAndCardsInARow()
        {
            // The cards are ranked 9, 8, 7 whatever their order in the string. Two of them are
            // hearts, and all three run in a row.
            var mask = BoardToMaskConverter.GetFlopMask(new Board("8h9h7c"));

            Assert.True(mask.HasFlag(FlopBoard.HighCard9));
            Assert.True(mask.HasFlag(FlopBoard.SecondCard8));
            Assert.True(mask.HasFlag(FlopBoard.ThirdCard72));
            Assert.True(mask.HasFlag(FlopBoard.ExactlyTwoCardsOfOneSuit));
            Assert.True(mask.HasFlag(FlopBoard.AllThreeCardsInARow));
            Assert.False(mask.HasFlag(FlopBoard.AllThreeCardsOfOneSuit));
        }

        [Fact]
        public void PairedFlopHasNoThirdDistinctCard()
        {
            var board = new Board("KsKd4c");

            Assert.Equal(Streets.Flop, board.LastStreet);
            // A paired flop has no third distinct card, so this property is null.
            Assert.Null(board.FlopThirdCard);
            Assert.True(board.IsFlopPaired(out var paired, out var third));
            // The paired rank is reported as a number, with the king as 13.
            Assert.Equal(13, paired);
            Assert.True(BoardToMaskConverter.GetFlopMask(board).HasFlag(FlopBoard.BoardPairedAboveThirdCard));
        }

        [Fact]
        public void TurnAndRiverMasksFollowTheCardsAdded()
        {
            var turn = BoardToMaskConverter.GetTurnMask(new Board("Qh7d2s7c"));
            Assert.True(turn.HasFlag(TurnBoard.xxyz));
            Assert.True(turn.HasFlag(TurnBoard.FourDifferentSuitOnBoard));
            // The turn's 7 is below the queen, so it is no overcard.
            Assert.False(turn.HasFlag(TurnBoard.TurnIsAnOverCard));

            var wheel = new Board("5h4d3s2cAh");
            Assert.True(wheel.IsRiver5s);
            // The river ace counts as an overcard to the 5-4-3-2 below it, and with them it makes
            // the wheel straight.
            Assert.True(wheel.IsRiverOvercard);
            Assert.False(wheel.IsRiverBoard4s);
            Assert.True(BoardToMaskConverter.GetRiverMask(wheel).HasFlag(RiverBoard.StraightOnBoard));

            // A single card makes no flop, so the board counts as empty.
            Assert.True(new Board("Kh").IsEmpty);
        }
    }
}
