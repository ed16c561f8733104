/*
 * Matches a player's hand and board masks against hand-strength filter expressions. Each filter
 * cell is scored with flag tests on per-street hand-value and board masks. The cell keys in the
 * expression text are then replaced by True or False, and HandStrengthExpressionHelper evaluates
 * the resulting boolean string. Compare yields both a Case answer and a looser Opp answer that can
 * hold on board conditions alone, while HitCase yields only the first; masks are looked up per
 * nickname.
 */
namespace ZenreVex
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using global::ZenreVex.Model;
    using global::ZenreVex.ParseAndProcess;
    using global::ZenreVex.Poker;

    public partial class HandStrengthAnalyzer
    {
        /// <summary>
        /// These are the per-nickname masks read by CheckHandForFilter and HitsCase.
        /// CheckHandForFilter needs the name to be present, because the dictionary indexer throws
        /// KeyNotFoundException otherwise.
        /// </summary>
        private readonly Dictionary<string, HandHsMask> _handMaskDict = new Dictionary<string, HandHsMask>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CaseOpp CheckHandForFilter(HandStrengthProxy hsProxy, string nickname)
        {
            return Compare(hsProxy, _handMaskDict[nickname]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsCase(HandStrengthProxy hsProxy, string nickname)
        {
            // An unknown nickname counts as a hit whenever the expression is not the empty string,
            // and a null expression also counts.
            if (!_handMaskDict.TryGetValue(nickname, out HandHsMask handHsMask))
            {
                return hsProxy.Exression != string.Empty;
            }

            return HitCase(hsProxy, _handMaskDict[nickname]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HandValues GetHandValueMask(Streets street, PlayerInHand hand, Board board)
        {
            // Unknown hole cards give HandValues.None, which has no flags to match in the
            // per-street tests.
            if (!hand.IsCardsKnown)
            {
                return HandValues.None;
            }

            return HandValueEvaluator.GetHandValueMask(hand.PocketCards.ListCards, board, street);
        }

        /// <summary>
        /// Compare hand strength proxy with hand.
        /// </summary>
        /// <returns>Hand is case, and hand matched opponent condition.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CaseOpp Compare(HandStrengthProxy hsProxy, HandHsMask handMask)
        {
            var streetExpression = hsProxy.Exression;
            var boardExpression = hsProxy.Exression;

            // Two copies of the expression are filled in: in one, cell keys become the cell's Case
            // text, and in the other its Opp text.
            foreach (var cell in hsProxy.Cells)
            {
                var caseOpp = Compare(cell.Value, handMask);
                streetExpression = streetExpression.Replace(cell.Key, caseOpp.Case.ToString());
                // For a negated cell that needs a board hit, an Opp of true turns !key into False
                // rather than True, and the loop moves on to the next cell.
                if (cell.Value.RequiresBoardHit && boardExpression.Contains("!" + cell.Key) && caseOpp.Opp)
                {
                    boardExpression = boardExpression.Replace("!" + cell.Key, bool.FalseString);
                    continue;
                }

                boardExpression = boardExpression.Replace(cell.Key, caseOpp.Opp.ToString());
            }

            // A negated cell whose Opp is true otherwise reads !True, which this line rewrites to
            // True, so negation does not make such a cell false in the Opp expression.
            boardExpression = boardExpression.Replace("!" + bool.TrueString, bool.TrueString);

            var isCase = HandStrengthExpressionHelper.Evaluate(streetExpression);
            // Opp is true whenever Case is, and in that case the board expression is not
            // evaluated.
            var isOpp = isCase || HandStrengthExpressionHelper.Evaluate(boardExpression);

            return new CaseOpp { Case = isCase, Opp = isOpp };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitCase(HandStrengthProxy hsProxy, HandHsMask handMask)
        {
            var streetExpression = hsProxy.Exression;
            // An empty or null expression matches every hand.
            if (string.IsNullOrEmpty(streetExpression))
            {
                return true;
            }

            // A single-cell expression is answered from its one cell, without building or
            // evaluating any text.
            if (hsProxy.IsSingleCellExpression)
            {
                var firstCell = hsProxy.Cells.First();
                return HitCase(firstCell.Value, handMask);
            }

            foreach (var cell in hsProxy.Cells)
            {
                var isCurrentHit = HitCase(cell.Value, handMask);

                streetExpression = streetExpression.Replace(cell.Key, isCurrentHit.ToString());
            }

            return HandStrengthExpressionHelper.Evaluate(streetExpression);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HitCase(HandStrengthCardCell filterCellMask, HandHsMask handMask)
        {
            // A filter mask of None leaves that street unconstrained; otherwise the hand must
            // share at least one flag with it. All three streets must pass before the board test.
            if (filterCellMask.FlopHandValueMask != HandValues.None &&
                (handMask.FlopHandValueMask & filterCellMask.FlopHandValueMask) <= 0)
            {
                return false;
            }

            if (filterCellMask.TurnHandValueMask != HandValues.None &&
                (handMask.TurnHandValueMask & filterCellMask.TurnHandValueMask) <= 0)
            {
                return false;
            }

            if (filterCellMask.RiverHandValueMask != HandValues.None &&
                (handMask.RiverHandValueMask & filterCellMask.RiverHandValueMask) <= 0)
            {
                return false;
            }

            return CompareBoard(filterCellMask, handMask);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CaseOpp Compare(HandStrengthCardCell filterCellMask, HandHsMask handMask)
        {
            // Case applies the same tests as HitCase does for a single cell.
            var caseCondition = false;
            if ((filterCellMask.FlopHandValueMask == HandValues.None ||
                 (handMask.FlopHandValueMask & filterCellMask.FlopHandValueMask) > 0) &&
                (filterCellMask.TurnHandValueMask == HandValues.None ||
                 (handMask.TurnHandValueMask & filterCellMask.TurnHandValueMask) > 0) &&
                (filterCellMask.RiverHandValueMask == HandValues.None ||
                 (handMask.RiverHandValueMask & filterCellMask.RiverHandValueMask) > 0))
            {
                caseCondition = CompareBoard(filterCellMask, handMask);
            }

            var caseOpp = new CaseOpp();
            caseOpp.Case = caseCondition;

            // Opp drops the hand-value tests and keeps only the board test when the filter has no
            // hand-value flags at all or the hand already has a flop value. For example, a filter
            // that needs a turn hand value, paired with a hand holding any flop value, is met for
            // Opp by a matching board alone.
            var oppFutureConditionSkipped = (filterCellMask.FlopHandValueMask == HandValues.None &&
                                             filterCellMask.TurnHandValueMask == HandValues.None &&
                                             filterCellMask.RiverHandValueMask == HandValues.None) ||
                                            handMask.FlopHandValueMask > HandValues.None;

            caseOpp.Opp = caseCondition || (oppFutureConditionSkipped && CompareBoard(filterCellMask, handMask));

            return caseOpp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CompareBoard(HandStrengthCardCell filterCellMask, HandHsMask handMask)
        {
            // Each street's board mask follows the same rule as the hand-value masks: None accepts
            // any board, and otherwise at least one flag must be shared. The river check is
            // written the other way round but gives the same answer.
            if ((handMask.FlopBoardMask & filterCellMask.FlopBoardMask) <= 0 && filterCellMask.FlopBoardMask != FlopBoard.None)
            {
                return false;
            }

            if ((handMask.TurnBoardMask & filterCellMask.TurnBoardMask) <= 0 && filterCellMask.TurnBoardMask != TurnBoard.None)
            {
                return false;
            }

            if ((handMask.RiverBoardMask & filterCellMask.RiverBoardMask) > 0)
            {
                return true;
            }

            return filterCellMask.RiverBoardMask == RiverBoard.None;
        }
    }
}
