/*
 * Rates cards as a poker hand. Duplicates are dropped; up to five cards are rated directly by
 * EvaluateCards, more are split by Combinations into every five-card subset and the one with the
 * greatest PokerHand.Rank wins. EvaluateCards groups by rank, picks the type and fills the group
 * ranks that Rank packs into one number.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Ranks poker hands
    /// </summary>
    public static class PokerHandEvaluator
    {
        /// <summary>
        /// Evaluates the given cards as one hand (up to 5 cards: a board or a hand); more than 5 cards give their best 5.
        /// </summary>
        public static PokerHand Evaluate(List<Card> cards)
        {
            var distinct = cards.Distinct().ToList();
            // Deduping first means a repeated card counts once toward the five-card limit.
            return distinct.Count > 5 ? GetBest5(distinct) : EvaluateCards(distinct);
        }

        /// <summary>
        /// Returns the best hand of 5 cards among the given cards (e.g. pocket cards with the board)
        /// </summary>
        public static PokerHand GetBest5(List<Card> cards)
        {
            var distinct = cards.Distinct().ToList();
            if (distinct.Count <= 5)
                return EvaluateCards(distinct);

            PokerHand best = null;
            var combo = new Card[5];
            // Seven cards give 21 subsets; the strict comparison keeps the first of tied ones.
            foreach (var hand in Combinations(distinct, combo, 0, 0))
            {
                if (best == null || hand.Rank > best.Rank)
                    best = hand;
            }
            return best;
        }

        private static IEnumerable<PokerHand> Combinations(List<Card> cards, Card[] combo, int start, int depth)
        {
            if (depth == combo.Length)
            {
                // combo is overwritten by later iterations, so each evaluation gets a copy.
                yield return EvaluateCards(combo.ToList());
                yield break;
            }
            // Leaves a card for each empty slot: with 7 cards at depth 0, i runs 0 to 2.
            for (int i = start; i <= cards.Count - (combo.Length - depth); i++)
            {
                combo[depth] = cards[i];
                foreach (var hand in Combinations(cards, combo, i + 1, depth + 1))
                    yield return hand;
            }
        }

        private static PokerHand EvaluateCards(List<Card> cards)
        {
            // Largest group first, ties by higher rank: K K 7 7 2 groups as KK, 77, 2.
            var groups = cards.GroupBy(x => x.Rank)
                .OrderByDescending(x => x.Count()).ThenByDescending(x => x.Key)
                .ToList();

            bool isFlush = cards.Count == 5 && cards.All(x => x.Suit == cards[0].Suit);
            // A straight needs five distinct ranks, so it never coexists with a pair or more.
            int straightTop = cards.Count == 5 && groups.Count == 5 ? GetStraightTop(groups.Select(x => x.Key).ToList()) : 0;

            PokerHands type;
            if (straightTop > 0)
                type = isFlush ? PokerHands.StraightFlush : PokerHands.Straight;
            else if (groups[0].Count() == 4)
                type = PokerHands.Quads;
            else if (groups[0].Count() == 3 && groups.Count > 1 && groups[1].Count() == 2)
                type = PokerHands.FullHouse;
            else if (isFlush)
                type = PokerHands.Flush;
            else if (groups[0].Count() == 3)
                type = PokerHands.ThreeOfAKind;
            else if (groups[0].Count() == 2 && groups.Count > 1 && groups[1].Count() == 2)
                type = PokerHands.TwoPairs;
            else if (groups[0].Count() == 2)
                type = PokerHands.Pair;
            else
                type = PokerHands.HighCard;

            var ordered = groups.SelectMany(x => x.OrderByDescending(c => c.Suit)).ToList();
            // One rank per group in that order: 9 9 5 5 3 gives 9, 5, 3, then zeros.
            var numbers = groups.Select(x => x.Key).ToList();

            if (straightTop == 5) // wheel: the ace plays as one
            {
                // A-5-4-3-2 sorts as 14, 5, 4, 3, 2; the ace moves last and the ranks become 5 to
                // 1, so Rank puts the wheel below a six-high straight.
                ordered = ordered.Skip(1).Concat(ordered.Take(1)).ToList();
                numbers = new List<int> { 5, 4, 3, 2, 1 };
            }

            return new PokerHand
            {
                Type = type,
                Cards = ordered,
                TopCardNmb = numbers.ElementAtOrDefault(0),
                SecondCardNmb = numbers.ElementAtOrDefault(1),
                ThirdCardNmb = numbers.ElementAtOrDefault(2),
                FourthCardNmb = numbers.ElementAtOrDefault(3),
                FifthCardNmb = numbers.ElementAtOrDefault(4),
            };
        }

        /// <summary>
        /// Top rank of the straight made by 5 distinct ranks sorted descending, 0 if they make none
        /// </summary>
        private static int GetStraightTop(List<int> ranksDescending)
        {
            // Five distinct descending ranks spanning exactly 4 are consecutive: 9, 8, 7, 6, 5
            // gives 9.
            if (ranksDescending[0] - ranksDescending[4] == 4)
                return ranksDescending[0];
            if (ranksDescending[0] == 14 && ranksDescending[1] == 5 && ranksDescending[4] == 2)
                return 5;
            return 0;
        }
    }
}
