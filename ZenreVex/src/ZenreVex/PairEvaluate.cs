/*
 * Classifies a single pair made with hero's cards as top, middle or low pair, or for a pocket pair
 * as over, pocket middle or pocket low pair, and ranks hero's kicker. GetPairType first returns an
 * empty result whenever the board or the best hand rules out a single hero pair. On a paired board
 * it re-evaluates the board's SelectDistictCards result together with hero's playing cards. It
 * then delegates to the private GetPairType for the category and to GetKickerIndex for the kicker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex
{
	public class PairEvaluate : IPairEvaluate
	{
		private readonly List<Card> _heroCards;
		private readonly PokerHand _pokerHand;
		private readonly PokerHand _boardHand;
		private readonly PokerHand _pokerHandExcCardsFromBoard;

		public PairEvaluate(List<Card> heroCards, PokerHand pokerHand, PokerHand boardHand)
		{
			_heroCards = heroCards;
			_pokerHand = pokerHand;
			_boardHand = boardHand;
		}

		public PairEvalRes GetPairType()
		{
			var res = new PairEvalRes();

			// A straight or better made by the board alone yields no pair, though a full-house
			// board is let through.
			if (_boardHand.Type.MoreOrEqualThen(PokerHands.Straight)
				&& _boardHand.Type != PokerHands.FullHouse)
			{
				return res;
			}

			// A full house still qualifies when hero holds a pocket pair.
			if (_pokerHand.Type != PokerHands.Pair && _pokerHand.Type != PokerHands.TwoPairs)
			{
				if (_pokerHand.Type != PokerHands.FullHouse || !_heroCards.IsPair())
				{
					return res;
				}
			}

			var cardsInHand = _heroCards.Intersect(_pokerHand.Cards.ToList()).ToList();

			if (cardsInHand.Count == 0)
				return res;

			bool stackIsPair = cardsInHand.IsPair();

			// On a two-pair board, hero's pair only counts when hero's highest playing card is at
			// least the board's SecondCardNmb.
			if (_boardHand.Type == PokerHands.TwoPairs)
			{
				if (_boardHand.SecondCardNmb > cardsInHand.Max(_=> _.Rank))
					return res;
			}

			var pokerHandExcCardsFromBoard = _pokerHand;

			if (_boardHand.Type.MoreOrEqualThen(PokerHands.Pair))
			{
				pokerHandExcCardsFromBoard = PokerHandEvaluator.Evaluate(_boardHand.Cards.SelectDistictCards().Union(cardsInHand).ToList());
			}
			else if(_pokerHand.Type.MoreOrEqualThen(PokerHands.TwoPairs))
			{
				return res;
			}

			if (pokerHandExcCardsFromBoard.Type != PokerHands.Pair)
				return res;

			res.IsPair = true;

			res.PairType = GetPairType(pokerHandExcCardsFromBoard, stackIsPair);

			// A pocket pair gets index 1. A lone pair card whose kicker doesn't play gets 14, so
			// it falls into the third-or-less tier.
			res.KickerIndex = stackIsPair ? 1 : GetKickerIndex(pokerHandExcCardsFromBoard, cardsInHand) ?? 14;

			if (_pokerHand.Type == PokerHands.FullHouse)
			{
				res.KickerIndex = 1;
			}

			return res;
		}

		private PairTypes GetPairType(PokerHand a, bool pocket)
		{
			var cards = _boardHand.Cards.GetCardValuesSorted().Distinct().ToList();
			var highCardNmb = cards.ElementAt(0);
			var secondCardNmb = cards.Count > 1 ? cards.ElementAt(1) : 0;

			// Example with board ranks K, 9, 4: a pair of kings or pocket aces gives TopPair or
			// OverPair, a pair of nines gives MiddlePair, and pocket fives give PocketLowPair.
			if (a.TopCardNmb >= highCardNmb)
			{
				return pocket ? PairTypes.OverPair : PairTypes.TopPair;
			}
			if (a.TopCardNmb < highCardNmb && a.TopCardNmb >= secondCardNmb)
			{
				return pocket ? PairTypes.PocketMiddlePair : PairTypes.MiddlePair;
			}
			if (a.TopCardNmb < secondCardNmb)
			{
				return pocket ? PairTypes.PocketLowPair : PairTypes.LowPair;
			}

			throw new Exception("Can't determine pair type");
		}

		private int? GetKickerIndex(PokerHand a, List<Card> heroCardsInHand)
		{
			var heroKicker = heroCardsInHand.FirstOrDefault(_ => _.Rank != a.TopCardNmb);
			if (heroKicker == null && heroCardsInHand.Count == 1)
				return null;

			var kickerNumber = heroKicker?.Rank ?? a.SecondCardNmb;

			var values = new List<int> { a.TopCardNmb, a.SecondCardNmb, a.ThirdCardNmb, a.FourthCardNmb, a.FifthCardNmb };
			if (values.Contains(kickerNumber))
			{
				values.RemoveAll(x => x == kickerNumber);
			}

			// The result is the kicker's 1-based position among ranks not already in the hand.
			// Example: hand ranks K, K, Q, 9, 4 with kicker Q leave A, Q, J and lower, so Q gets
			// index 2.
			return new List<int> {14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2}.Except(values.ToList()).ToList()
				.IndexOf(kickerNumber) + 1;
		}
	}
}
