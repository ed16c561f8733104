/*
 * Turns a Board into three bit-flag masks, one each for flop, turn and river, by reading the
 * board's rank, suit, pairing and gap properties and OR-ing in the matching flag for each. The
 * three static methods are independent of each other and share no state. Each one returns the
 * all-clear default when its street is empty, and otherwise starts from default and adds flags.
 * Rank buckets follow one pattern throughout: a run of ranks from 8 upward gets its own flags, and
 * every other rank lands in the matching 72 flag.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    /// <summary>
    /// Holds no fields, so callers can run any converter on any Board in any order.
    /// </summary>
    public class BoardToMaskConverter
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers, so it always runs
        /// as its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FlopBoard GetFlopMask(Board board)
        {
            // A non-empty flop always gets one high-card flag and one suit flag, so a zero result
            // from this method means an empty flop.
            if (board.IsEmptyOnStreet(Streets.Flop))
                return default(FlopBoard);

            FlopBoard result = default(FlopBoard);

            // Ranks are plain integers, with 14 mapped to HighCardA. Each rank from 8 to 14 has
            // its own flag, and any lower rank, such as 5, sets HighCard72.
            switch (board.FlopHighCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.FlopBoard.HighCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.FlopBoard.HighCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.FlopBoard.HighCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.FlopBoard.HighCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.FlopBoard.HighCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.FlopBoard.HighCardK;
                    break;
                case 14:
                    result |= ZenreVex.Model.FlopBoard.HighCardA;
                    break;
                default:
                    result |= ZenreVex.Model.FlopBoard.HighCard72;
                    break;
            }

            // When there is no second flop card, this step is skipped and every SecondCard flag
            // stays clear.
            if (board.FlopSecondCard != null)
            {
                // Only ranks 8 to 13 have cases here, so an ace (14) sets SecondCard72, the same
                // as ranks below 8.
                switch (board.FlopSecondCard.Rank)
                {
                    case 8:
                        result |= ZenreVex.Model.FlopBoard.SecondCard8;
                        break;
                    case 9:
                        result |= ZenreVex.Model.FlopBoard.SecondCard9;
                        break;
                    case 10:
                        result |= ZenreVex.Model.FlopBoard.SecondCardT;
                        break;
                    case 11:
                        result |= ZenreVex.Model.FlopBoard.SecondCardJ;
                        break;
                    case 12:
                        result |= ZenreVex.Model.FlopBoard.SecondCardQ;
                        break;
                    case 13:
                        result |= ZenreVex.Model.FlopBoard.SecondCardK;
                        break;
                    default:
                        result |= ZenreVex.Model.FlopBoard.SecondCard72;
                        break;
                }
            }

            if (board.FlopThirdCard != null)
            {
                // Only ranks 8 to 12 have cases here, so 13, 14 and anything under 8 all set
                // ThirdCard72.
                switch (board.FlopThirdCard.Rank)
                {
                    case 8:
                        result |= ZenreVex.Model.FlopBoard.ThirdCard8;
                        break;
                    case 9:
                        result |= ZenreVex.Model.FlopBoard.ThirdCard9;
                        break;
                    case 10:
                        result |= ZenreVex.Model.FlopBoard.ThirdCardT;
                        break;
                    case 11:
                        result |= ZenreVex.Model.FlopBoard.ThirdCardJ;
                        break;
                    case 12:
                        result |= ZenreVex.Model.FlopBoard.ThirdCardQ;
                        break;
                    default:
                        result |= ZenreVex.Model.FlopBoard.ThirdCard72;
                        break;
                }
            }

            int pairRank;
            int thirdRank;
            // IsFlopXXX is tested first, so a board that reports it never gets either paired flag,
            // even if IsFlopPaired would also hold.
            if (board.IsFlopXXX)
            {
                result |= ZenreVex.Model.FlopBoard.ThreeOnBoard;
            }
            else if (board.IsFlopPaired(out pairRank, out thirdRank))
            {
                // With pair rank 5 and third rank 11, the board gets BoardPairedBelowThirdCard;
                // with pair 11 and third 5, it gets BoardPairedAboveThirdCard. The test is strict,
                // so equal ranks go to Above.
                if (pairRank < thirdRank)
                    result |= ZenreVex.Model.FlopBoard.BoardPairedBelowThirdCard;
                else
                    result |= ZenreVex.Model.FlopBoard.BoardPairedAboveThirdCard;
            }

            // Exactly one suit flag is set: 3f is checked first, then 2f, and anything else counts
            // as all different suits.
            if (board.IsFlop3f)
                result |= ZenreVex.Model.FlopBoard.AllThreeCardsOfOneSuit;
            else if (board.IsFlop2f)
                result |= ZenreVex.Model.FlopBoard.ExactlyTwoCardsOfOneSuit;
            else
                result |= ZenreVex.Model.FlopBoard.AllThreeCardsOfDifferrentSuit;

            int gap1 = board.GapFlop1;
            int gap2 = board.GapFlop2;
            // Only when both gaps are zero does the method return early without any connectivity
            // flag. A single zero does not return, so gaps 0 and 1 still reach
            // AnyTwoCardsAreConnected.
            if (gap1 == 0 && gap2 == 0)
                return result;

            // These tests are separate ifs rather than else-if, so flags pile up. Gaps 1 and 1
            // give AllThreeCardsInARow plus AnyTwoCardsAreConnected, and gaps 1 and 2 give
            // CardsAreInARow1Gap, AnyTwoCardsAreConnected and TwoCardsAreGapped.
            if (gap1 == 1 && gap2 == 1)
                result |= ZenreVex.Model.FlopBoard.AllThreeCardsInARow;
            if ((gap1 == 1 && gap2 == 2) || (gap1 == 2 && gap2 == 1))
                result |= ZenreVex.Model.FlopBoard.CardsAreInARow1Gap;
            // Every pair in this test sums to 4, just as every pair in the test above sums to 3.
            // Gaps 0 and 4 match neither, and gaps 2 and 2 give CardsAreInARow2Gap and
            // TwoCardsAreGapped but no connected flag.
            if ((gap1 == 1 && gap2 == 3) || (gap1 == 3 && gap2 == 1) || (gap1 == 2 && gap2 == 2))
                result |= ZenreVex.Model.FlopBoard.CardsAreInARow2Gap;
            if (gap1 == 1 || gap2 == 1)
                result |= ZenreVex.Model.FlopBoard.AnyTwoCardsAreConnected;
            if (gap1 == 2 || gap2 == 2)
                result |= ZenreVex.Model.FlopBoard.TwoCardsAreGapped;

            return result;
        }

        /// <summary>
        /// Same NoInlining and empty-street rules as the flop mask, applied to the four-card board.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TurnBoard GetTurnMask(Board board)
        {
            if (board.IsEmptyOnStreet(Streets.Turn))
                return default(TurnBoard);

            TurnBoard result = default(TurnBoard);

            // The first pattern that holds wins, checked in the order XXYZ, XXYY, XXXY, XXXX. If
            // none reports true, no pattern flag is set.
            if (board.IsTurnXXYZ)
                result |= ZenreVex.Model.TurnBoard.xxyz;
            else if (board.IsTurnXXYY)
                result |= ZenreVex.Model.TurnBoard.xxyy;
            else if (board.IsTurnXXXY)
                result |= ZenreVex.Model.TurnBoard.xxxy;
            else if (board.IsTurnXXXX)
                result |= ZenreVex.Model.TurnBoard.xxxx;

            // Uses the same buckets as the flop high card, 8 to 14 plus 72, applied to the turn
            // card alone.
            switch (board.TurnCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.TurnBoard.TurnCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.TurnBoard.TurnCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.TurnBoard.TurnCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.TurnBoard.TurnCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.TurnBoard.TurnCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.TurnBoard.TurnCardK;
                    break;
                case 14:
                    result |= ZenreVex.Model.TurnBoard.TurnCardA;
                    break;
                default:
                    result |= ZenreVex.Model.TurnBoard.TurnCard72;
                    break;
            }

            // The overcard flag is set on its own, whatever rank bucket the turn card fell into.
            if (board.IsTurnOverCard)
                result |= ZenreVex.Model.TurnBoard.TurnIsAnOverCard;

            // The high card is read from the whole turn board, so it can match or differ from the
            // TurnCard flag set above.
            switch (board.TurnHighCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.TurnBoard.HighCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.TurnBoard.HighCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.TurnBoard.HighCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.TurnBoard.HighCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.TurnBoard.HighCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.TurnBoard.HighCardK;
                    break;
                case 14:
                    result |= ZenreVex.Model.TurnBoard.HighCardA;
                    break;
                default:
                    result |= ZenreVex.Model.TurnBoard.HighCard72;
                    break;
            }

            // Follows the flop rule: a null card leaves the SecondCard flags clear, and an ace
            // falls to SecondCard72.
            if (board.TurnSecondCard != null)
            {
                switch (board.TurnSecondCard.Rank)
                {
                    case 8:
                        result |= ZenreVex.Model.TurnBoard.SecondCard8;
                        break;
                    case 9:
                        result |= ZenreVex.Model.TurnBoard.SecondCard9;
                        break;
                    case 10:
                        result |= ZenreVex.Model.TurnBoard.SecondCardT;
                        break;
                    case 11:
                        result |= ZenreVex.Model.TurnBoard.SecondCardJ;
                        break;
                    case 12:
                        result |= ZenreVex.Model.TurnBoard.SecondCardQ;
                        break;
                    case 13:
                        result |= ZenreVex.Model.TurnBoard.SecondCardK;
                        break;
                    default:
                        result |= ZenreVex.Model.TurnBoard.SecondCard72;
                        break;
                }
            }

            // At most one suit flag is set. TurnIsTheThirdCardOfSuit needs both flop 2f and turn
            // 3f, so a board reporting turn 3f without flop 2f gets no suit flag, and so does any
            // board that matches none of the branches.
            if (board.IsTurnBoard4f)
                result |= ZenreVex.Model.TurnBoard.AllFourCardsOfOneSuit;
            else if (board.IsFlop2f && board.IsTurnBoard3f)
                result |= ZenreVex.Model.TurnBoard.TurnIsTheThirdCardOfSuit;
            else if (board.IsTurnBoardRainbow)
                result |= ZenreVex.Model.TurnBoard.FourDifferentSuitOnBoard;

            // The straight-shape flags in the turn mask are tested independently, so
            // AllFourCardsInRow, AtLeast2CardsWith1Gap and AllFourCardsInRowWithGap can all appear
            // together.
            if (board.IsTurnBoard4s)
                result |= ZenreVex.Model.TurnBoard.AllFourCardsInRow;

            // Zero is excluded, so only a smallest non-zero gap of 1 or 2 counts.
            bool smallGap = board.MinNonZeroGapTurn != 0 && board.MinNonZeroGapTurn <= 2;
            // Every turn card must be 14, 5, 4, 3 or 2, and the rank list must pass IsDistinct.
            // For example, 14, 2, 4, 5 meets the rank test here whatever smallGap says.
            bool wheelCards = board.TurnBoardCards.All(x => x.Rank == 14 || x.Rank == 5 || x.Rank == 4 || x.Rank == 3 || x.Rank == 2)
                && board.TurnBoardCards.Select(x => x.Rank).ToList().IsDistinct<int>();
            // Either smallGap or wheelCards alone is enough to set this single flag.
            if (smallGap || wheelCards)
                result |= ZenreVex.Model.TurnBoard.AtLeast2CardsWith1Gap;

            if (board.IsTurnBoardInARowWith1Gap)
                result |= ZenreVex.Model.TurnBoard.AllFourCardsInRowWithGap;

            return result;
        }

        /// <summary>
        /// Same NoInlining and empty-street rules as the other converters, applied to the five-card
        /// board.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RiverBoard GetRiverMask(Board board)
        {
            if (board.IsEmptyOnStreet(Streets.River))
                return default(RiverBoard);

            RiverBoard result = default(RiverBoard);

            // The first pattern that holds wins, in the order XXYYZ, XXXYZ, XXXYY, XXXXY. If none
            // reports true, no pattern flag is set.
            if (board.IsRiverXXYYZ)
                result |= ZenreVex.Model.RiverBoard.xxyyz;
            else if (board.IsRiverXXXYZ)
                result |= ZenreVex.Model.RiverBoard.xxxyz;
            else if (board.IsRiverXXXYY)
                result |= ZenreVex.Model.RiverBoard.xxxyy;
            else if (board.IsRiverXXXXY)
                result |= ZenreVex.Model.RiverBoard.xxxxy;

            if (board.IsRiverOvercard)
                result |= ZenreVex.Model.RiverBoard.RiverIsOvercard;

            // The river card gets its own rank bucket from 8 to 14, with lower ranks set to
            // RiverCard72.
            switch (board.RiverCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.RiverBoard.RiverCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.RiverBoard.RiverCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.RiverBoard.RiverCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.RiverBoard.RiverCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.RiverBoard.RiverCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.RiverBoard.RiverCardK;
                    break;
                case 14:
                    result |= ZenreVex.Model.RiverBoard.RiverCardA;
                    break;
                default:
                    result |= ZenreVex.Model.RiverBoard.RiverCard72;
                    break;
            }

            switch (board.RiverHighCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.RiverBoard.HighCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.RiverBoard.HighCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.RiverBoard.HighCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.RiverBoard.HighCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.RiverBoard.HighCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.RiverBoard.HighCardK;
                    break;
                case 14:
                    result |= ZenreVex.Model.RiverBoard.HighCardA;
                    break;
                default:
                    result |= ZenreVex.Model.RiverBoard.HighCard72;
                    break;
            }

            // RiverSecondCard is read without a null check, so any non-empty river must supply it.
            // Ranks 8 to 13 are flagged, and an ace goes to SecondCard72.
            switch (board.RiverSecondCard.Rank)
            {
                case 8:
                    result |= ZenreVex.Model.RiverBoard.SecondCard8;
                    break;
                case 9:
                    result |= ZenreVex.Model.RiverBoard.SecondCard9;
                    break;
                case 10:
                    result |= ZenreVex.Model.RiverBoard.SecondCardT;
                    break;
                case 11:
                    result |= ZenreVex.Model.RiverBoard.SecondCardJ;
                    break;
                case 12:
                    result |= ZenreVex.Model.RiverBoard.SecondCardQ;
                    break;
                case 13:
                    result |= ZenreVex.Model.RiverBoard.SecondCardK;
                    break;
                default:
                    result |= ZenreVex.Model.RiverBoard.SecondCard72;
                    break;
            }

            // The five-suit and four-suit tests are separate ifs, so both flags are set if the
            // board reports both.
            if (board.IsRiverBoard5f)
                result |= ZenreVex.Model.RiverBoard.FiveFlushCardOnBoard;
            if (board.IsRiverBoard4f)
                result |= ZenreVex.Model.RiverBoard.FourFlushCardsOnBoard;
            // This needs two of a suit on the flop or the turn, turn not yet 3f, and river 3f. For
            // example, a flop 2f whose river brings the third card of that count sets it.
            if ((board.IsFlop2f || board.IsTurn2f) && !board.IsTurnBoard3f && board.IsRiverBoard3f)
                result |= ZenreVex.Model.RiverBoard.ThirdCardToFlush;

            // The three straight-shape flags are independent, so a board can carry any combination
            // of them.
            if (board.IsRiver5s)
                result |= ZenreVex.Model.RiverBoard.StraightOnBoard;
            if (board.IsRiverBoardInARowWith1Gap)
                result |= ZenreVex.Model.RiverBoard.FourCardInRowWith1Gap;
            if (board.IsRiverBoard4s)
                result |= ZenreVex.Model.RiverBoard.FourCardsInARow;

            // Unlike the flop, the river mask has no guaranteed flag besides the two rank buckets:
            // pattern, suit and straight flags may all be clear.
            return result;
        }
    }
}
