/*
 * Classifies the drawing chances of a hold'em hand before the river, using the hero's hole cards
 * and the board: flush draws come from suit counts, and straight draws and gutshots come from rank
 * sets. Evaluate settles the flush flags from suit text. It then builds four-rank sets from hero
 * ranks plus combinations of board ranks and scores each one with GetDrawForFullHands. That method
 * calls GetStraightOuts and retries any ace as a low card. Two different gutshot outs found across
 * combinations are reported as a straight draw.
 */
namespace ZenreVex
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using global::Common;
    using global::ZenreVex.Poker;

    public class DrawEvaluate_Holdem : IDrawEvaluate
    {
        /// <summary>
        /// The constructor keeps references to both lists rather than copying them, and Evaluate
        /// only reads them.
        /// </summary>
        private readonly List<Card> _heroCards;
        private readonly List<Card> _boardCards;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DrawEvaluate_Holdem(List<Card> heroCards, List<Card> boardCards)
        {
            _heroCards = heroCards;
            _boardCards = boardCards;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DrawEvaluationResult Evaluate()
        {
            var result = new DrawEvaluationResult();
            // With five or more board cards no draw can remain, so an empty result is returned.
            if (_boardCards.Count >= 5)
            {
                return result;
            }

            var textBoard = _boardCards.GetSuitStr();
            var textHero = _heroCards.GetSuitStr();

            // Flush draw
            if (_heroCards.IsSuit())
            {
                // When IsSuit holds, only the first hero suit character is counted on the board:
                // two matches set FlushDraw and one sets Backdoor. AhighInFDro then depends only
                // on whether a hero card has rank 14.
                var backdoorCount = textBoard.CountOf(textHero.First());

                if (backdoorCount == 2)
                {
                    result.FlushDraw = true;
                }
                else
                {
                    if (backdoorCount == 1)
                    {
                        // Backdoor flush draw
                        result.Backdoor = true;
                    }
                }

                // A-hi in flush draw
                result.AhighInFDro = _heroCards.SingleOrDefault(c => c.Rank == 14) != null;
            }
            else
            {
                var values = textHero;
                // Otherwise each hero suit character is checked on its own, and only a board
                // holding three of that suit counts. In that case AhighInFDro needs the rank-14
                // hero card to be in that same suit.
                for (var i = 0; i < values.Length; ++i)
                {
                    var heroSuit = values[i];

                    if (textBoard.CountOf(heroSuit) != 3)
                    {
                        continue;
                    }

                    result.FlushDraw = true;
                    result.AhighInFDro = _heroCards.SingleOrDefault(c => c.Rank == 14 && c.Suit.ToAbbreviation().Equals(heroSuit.ToString())) != null;
                }
            }

            var heroValues = _heroCards.Select(card => card.Rank).ToList();
            var boardValues = _boardCards.Select(card => card.Rank).ToList();

            // Intersect yields the distinct ranks the hero shares with the board, e.g. hero 9-8 on
            // board 9-7-6 gives [9].
            var intersection = boardValues.Intersect(heroValues).ToList();

            // Two distinct shared ranks end the straight checks here, as does a pocket pair
            // matching a board rank. Flush flags already set are kept.
            if (intersection.Count >= 2)
            {
                return result;
            }

            if (intersection.Count == 1 && _heroCards.IsPair())
            {
                return result;
            }

            if (intersection.Count == 0)
            {
                #region 4 cards

                var gutshotCountOut = 0;

                // This runs only when no hero rank is on the board. Each pair of board ranks joins
                // both hero ranks to form a four-rank set, and Union drops duplicates, so a pocket
                // pair yields three ranks, which GetStraightOuts rejects. An open-ended result
                // returns at once.
                foreach (var values4 in boardValues.GetCombo(2))
                {
                    var draw = GetDrawForFullHands(values4.Union(heroValues).ToList());

                    if (draw.StraightDraw)
                    {
                        result.StraightDraw = true;
                        result.Gutshot = false;
                        return result;
                    }

                    if (!draw.Gutshot)
                    {
                        continue;
                    }

                    // The first gutshot out is remembered. A later gutshot with a different out
                    // means two ranks can fill the straight, which is reported as StraightDraw and
                    // returns.
                    if (gutshotCountOut == 0 || gutshotCountOut == draw.GutshotOut)
                    {
                        gutshotCountOut = draw.GutshotOut;
                        continue;
                    }

                    result.StraightDraw = true;
                    return result;
                }

                // A single gutshot out, seen in one or more combinations, marks Gutshot.
                if (gutshotCountOut != 0)
                {
                    result.Gutshot = true;
                }

                #endregion
            }

            var gutshotCount = 0;

            #region 5 cards

            // Each hero rank not shared with the board is tried with every three-rank board
            // combination. An open-ended hit here does not return, and gutshotCount is shared
            // across both hero ranks, so differing outs from the two cards also end as
            // StraightDraw. In the 9-8 on 9-7-6 example only 8 is tried, and {9,7,6,8} is
            // open-ended.
            foreach (var card in heroValues.Where(card => !intersection.Contains(card)))
            {
                foreach (var values5 in boardValues.GetCombo(3))
                {
                    var resultDraw = GetDrawForFullHands(values5.Union(new List<int> { card }).ToList());

                    if (resultDraw.StraightDraw)
                    {
                        result.StraightDraw = true;
                        result.Gutshot = false;
                    }

                    if (!resultDraw.Gutshot)
                    {
                        continue;
                    }

                    if (gutshotCount == 0 || gutshotCount == resultDraw.GutshotOut)
                    {
                        gutshotCount = resultDraw.GutshotOut;
                        continue;
                    }

                    result.StraightDraw = true;
                    return result;
                }

                if (gutshotCount != 0)
                {
                    result.Gutshot = true;
                }
            }

            #endregion

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DrawEvaluationResult GetDrawForFullHands(List<int> values)
        {
            var result = new DrawEvaluationResult();

            var out2 = 0;

            // Ranks are first scored with the ace high; out2 receives the missing rank of a
            // gutshot.
            var straightOuts = GetStraightOuts(values, out out2);
            if (straightOuts == 2)
            {
                result.StraightDraw = true;
                result.Gutshot = false;
            }

            if (straightOuts == 1)
            {
                result.Gutshot = true;
                result.GutshotOut = out2;
            }

            // An ace can also play low, so the set is rescored with every 14 replaced by 1, e.g.
            // A-2-3-4 becomes 1-2-3-4. A straight draw found that way replaces the whole result.
            // The rebuilt list holds no 14, so the recursion goes only one level deep.
            if (values.Contains(14))
            {
                var distinctValues = values.ToList();
                distinctValues.RemoveAll(el => el == 14);
                distinctValues.Add(1);

                var drawForValue = GetDrawForFullHands(distinctValues);
                if (drawForValue.StraightDraw)
                {
                    return new DrawEvaluationResult { StraightDraw = true };
                }

                if (drawForValue.Gutshot)
                {
                    result.Gutshot = true;
                    result.GutshotOut = out2;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets count of straigh outs.
        /// </summary>
        /// <param name="values">Cards for calculation.</param>
        /// <returns>0 for no draw, 1 for gutshot, 2 for open ended straight draw.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStraightOuts(List<int> values, out int gutShoutOut)
        {
            var gutshoutCount = 0;

            gutShoutOut = 0;

            // Exactly four distinct ranks are required; any other input scores 0.
            if (!values.IsDistinct() || values.Count != 4)
            {
                return 0;
            }

            var min = 0;
            var max = 0;
            values.GetMinMax(ref min, ref max);
            // Four ranks in a row are open-ended unless an ace end (14 or 1) blocks one side. Then
            // the only out is the rank beyond the other end, e.g. J-Q-K-A gives 10 and 1-2-3-4
            // gives 5.
            if (values.IsInARowForDistinct())
            {
                if (max != 14 && min != 1)
                {
                    return 2;
                }

                gutShoutOut = max == 14 ? min - 1 : max + 1;

                return 1;
            }

            // Each missing rank from min - 1 up to max is added, tested and removed again, so the
            // list changes during the call but ends as it started. For 5-6-7-9, adding 8 makes the
            // set count as in a row, giving one out of 8. When min is 1 the loop starts at 0, and
            // the i > 0 test stops it at once.
            for (var i = min - 1; i <= max && i < 15 && i > 0; ++i)
            {
                if (values.Contains(i))
                {
                    continue;
                }

                values.Add(i);

                if (values.IsInARowForDistinct())
                {
                    ++gutshoutCount;
                    gutShoutOut = i;
                }

                values.RemoveAt(values.Count - 1);
            }

            // If no gap was found, an ace-high set made only of 2, 3, 4, 5 and 14 is a wheel
            // gutshot whose out is the first missing rank of that list, e.g. A-2-3-5 gives 4. Any
            // other ace-high set with min at most 5 scores 0.
            if (gutshoutCount == 0 && max == 14 && min <= 5)
            {
                if (values.All(x =>
                {
                    switch (x)
                    {
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 14:
                            return true;
                    }

                    return false;
                }))
                {
                    gutShoutOut = new[] { 14, 2, 3, 4, 5 }.FirstOrDefault(x => !values.Contains(x));
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            return gutshoutCount;
        }
    }
}
