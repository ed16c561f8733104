/*
 * Seven-card hands are reduced to their best five and ranked, and the checks cover hand types,
 * kickers, ties, and the numbers of the top and second cards. Pair and high card evaluators are
 * given the hero's cards, the best five and the board's own evaluation. They then name the pair
 * type, the kicker's place or the overcards. Pocket cards are parsed, abbreviated and placed on
 * the 13 by 13 preflop grid.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Poker
{
    public class PokerHandEvaluatorTests
    {
        private static List<Card> Cards(string str) =>
            Enumerable.Range(0, str.Length / 2).Select(i => new Card(str.Substring(i * 2, 2))).ToList();

        /// <summary>
        /// Pocket and board cards are joined, and Union drops any card equal to one already taken,
        /// before the best five are chosen.
        /// </summary>
        private static PokerHand Best(string pocket, string board) =>
            PokerHandEvaluator.GetBest5(Cards(pocket).Union(Cards(board)).ToList());

        [Fact]
        public void MadeHandsRankInPokerOrder()
        {
            // The hands are listed in ascending strength, one of each type, with the straight
            // shown twice: as the wheel and as a six-high straight.
            var hands = new[]
            {
                (Best("AhKd", "9c7s4d3h2c"), PokerHands.HighCard),
                (Best("AhKd", "Ac7s4d3h2c"), PokerHands.Pair),
                (Best("Ah7d", "Ac7s4d3hTc"), PokerHands.TwoPairs),
                (Best("7h7d", "Ac7s4d3hTc"), PokerHands.ThreeOfAKind),
                (Best("Ah5d", "2c3s4dKhKc"), PokerHands.Straight),   // the wheel, A plays low
                (Best("6h5d", "2c3s4dKhKc"), PokerHands.Straight),
                (Best("2h9h", "Kh3h4hKs7h"), PokerHands.Flush),
                (Best("KdQd", "KhQh4hKs7c"), PokerHands.FullHouse),
                (Best("KdQd", "KhQh4hKs7c".Replace("7c", "Kc")), PokerHands.Quads),
                (Best("5h6h", "2c3h4h7hKs"), PokerHands.StraightFlush),
            };

            foreach (var (hand, type) in hands)
                Assert.Equal(type, hand.Type);
            // Each hand's Rank must be strictly above the one before it. For example, the six-high
            // straight at index 5 must beat the wheel at index 4.
            for (int i = 1; i < hands.Length; i++)
                Assert.True(hands[i].Item1.Rank > hands[i - 1].Item1.Rank, $"{hands[i].Item1} should beat {hands[i - 1].Item1}");

            // the best 5 of 7 cards: the straight flush's cards, the wheel's ace last
            Assert.Equal("7h6h5h4h3h", string.Concat(hands[9].Item1.Cards));
            // In the wheel the ace plays low, so it comes last, after the deuce.
            Assert.Equal("5d4d3s2cAh", string.Concat(hands[4].Item1.Cards));
        }

        [Fact]
        public void KickersDecideAndEqualHandsTie()
        {
            // same pair: the kicker decides
            Assert.True(Best("AsKd", "Ac9s7d3h2c").Rank > Best("AdQd", "Ac9s7d3h2c").Rank);
            // two pairs on board: the fifth card decides, a lower pocket pair does not play
            Assert.Equal(Best("2s2d", "KcKs9d9hAc").Rank, Best("3s4d", "KcKs9d9hAc").Rank);
            // With two pairs on the board, the queen kicker beats the jack.
            Assert.True(Best("QsJd", "KcKs9d9h2c").Rank > Best("JsTd", "KcKs9d9h2c").Rank);
            // the board plays: a split pot
            Assert.Equal(Best("2s3d", "AcKcQdJhTc").Rank, Best("4s4d", "AcKcQdJhTc").Rank);
            // full house: trips rank first, then the pair
            var fh = Best("KdQd", "KhQh4hKs7c");
            // The full house is kings full of queens: trips first as 13, then the pair as 12.
            Assert.Equal(13, fh.TopCardNmb);
            Assert.Equal(12, fh.SecondCardNmb);
            // the flop alone: a paired board with its third card
            var flop = PokerHandEvaluator.Evaluate(Cards("8c8dJs"));
            Assert.Equal(PokerHands.Pair, flop.Type);
            Assert.Equal(8, flop.TopCardNmb);
            // The second number is the jack, 11, the card outside the pair of 8s.
            Assert.Equal(11, flop.SecondCardNmb);
        }

        [Fact]
        public void PairEvaluateNamesThePairAndTheKickerPlace()
        {
            // The pair evaluator needs the hero's cards apart from the board, so that it can tell
            // whose cards make the pair.
            PairEvalRes Pair(string hero, string board)
            {
                var heroCards = Cards(hero);
                var boardCards = Cards(board);
                return new PairEvaluate(heroCards, PokerHandEvaluator.GetBest5(heroCards.Union(boardCards).ToList()),
                    PokerHandEvaluator.Evaluate(boardCards)).GetPairType();
            }

            var topPairSecondKicker = Pair("KsQd", "Kh7c2d");
            Assert.True(topPairSecondKicker.IsPair);
            Assert.Equal(PairTypes.TopPair, topPairSecondKicker.PairType);
            // With a king paired on the board, the ace is the best kicker, at index 1, and the
            // queen is next, at index 2.
            Assert.Equal(2, topPairSecondKicker.KickerIndex);

            Assert.Equal(1, Pair("AsKd", "Kh7c2d").KickerIndex);

            var overPair = Pair("QsQd", "Jh7c2d");
            Assert.Equal(PairTypes.OverPair, overPair.PairType);
            // QQ is above the jack-high board, and its kicker index is 1.
            Assert.Equal(1, overPair.KickerIndex);

            // The pair of 9s sits between the board's king and 7.
            Assert.Equal(PairTypes.PocketMiddlePair, Pair("9s9d", "Kh7c2d").PairType);
            // The ace pairs nothing, but the 2 pairs the board's lowest card.
            Assert.Equal(PairTypes.LowPair, Pair("As2s", "Kh7c2d").PairType);
            // paired board: the hero's own pair is what counts
            Assert.Equal(PairTypes.MiddlePair, Pair("Ah7d", "KhKc7s").PairType);
            // no card of the hero pairs: no pair
            Assert.False(Pair("AsQd", "Kh7c2d").IsPair);
        }

        [Fact]
        public void PocketCardsReadTheirAbbreviationAndPreflopCell()
        {
            // The higher card is put first whatever the order given, and the suits are dropped in
            // the short form, with "o" for offsuit.
            var ako = PocketCards.TryParse("KdAh");
            Assert.Equal("AhKd", ako.AbbreviationAhJs);
            Assert.Equal("AKo", ako.AbbreviationAJo);
            Assert.Equal("AKs", new PocketCards("AsKs").AbbreviationAJo);
            Assert.Equal("77", new PocketCards(new Card("7c"), new Card("7d")).AbbreviationAJo);
            Assert.Null(PocketCards.TryParse("AhXx"));
            // "1" is not a rank, so parsing gives null rather than throwing.
            Assert.Null(Card.TryParse("1h"));
            // the 13x13 preflop grid: pairs on the diagonal, suited above it, offsuit below
            Assert.Equal(0, new PocketCards("AsAh").GetPreflopCellNmb());
            Assert.Equal(1, new PocketCards("AsKs").GetPreflopCellNmb());
            Assert.Equal(13, new PocketCards("AsKh").GetPreflopCellNmb());
            Assert.Equal(168, new PocketCards("2s2h").GetPreflopCellNmb());
        }
            [Fact]
        public void HightCardEvaluateCountsOvercardsOfAirOnly()
        {
            // The same inputs are built as for the pair evaluator, and this time the high card
            // evaluator is asked.
            HighCardEvalRes HighCard(string hero, string board)
            {
                var heroCards = Cards(hero);
                var boardCards = Cards(board);
                return new HightCardEvaluate(heroCards, PokerHandEvaluator.GetBest5(heroCards.Union(boardCards).ToList()),
                    PokerHandEvaluator.Evaluate(boardCards)).Evaluate();
            }

            // Both the ace and the king are over the board's top card, the 9. The ace's rank reads
            // as 14.
            var twoOvercards = HighCard("AsKd", "9h7c2d");
            Assert.True(twoOvercards.IsHighCard && twoOvercards.TwoOvercards);
            Assert.Equal(14, twoOvercards.HighCard.Rank);
            // Only the ace is over the king on the board.
            Assert.True(HighCard("As5d", "Kh9c2d").OneOvercards);
            // With a king, a jack and a 9 on the board, neither the 6 nor the 5 is an overcard.
            Assert.True(HighCard("6s5d", "Kh9c2dJs").NoOvercards);
            Assert.False(HighCard("Ks9d", "Kh7c2d").IsHighCard);   // a pair is no high card
            Assert.False(HighCard("3s2d", "KhQcJd9s8h").IsHighCard);   // no hero card plays: the board is the hand
        }
    }
}
