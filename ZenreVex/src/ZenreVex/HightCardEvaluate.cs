/*
 * Decides whether hero's best five cards amount to only a high card and, if so, which playing hole
 * card is highest and how many hole cards beat the board's top rank. Evaluate works through a
 * series of early returns, each leaving the default result with IsHighCard false when hero's cards
 * make or share a real hand. Only hands that fall through all of them are tagged as high card.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

// ReSharper disable InconsistentNaming

namespace ZenreVex
{
	public class HightCardEvaluate : IHightCardEvaluate
	{
		private readonly PokerHand _pokerHand;
		private readonly PokerHand _boardHand;
		private readonly List<Card> _heroCardsInHand;
		private const int BoardHandLevelOvercardes = 10;

		public HightCardEvaluate(List<Card> heroCards, PokerHand pokerHand, PokerHand boardHand)
		{
			_pokerHand = pokerHand;
			_boardHand = boardHand;
			_heroCardsInHand = heroCards;
		}

		public HighCardEvalRes Evaluate()
		{
			var res = new HighCardEvalRes();

			var cardsInHand = _heroCardsInHand.Intersect(_pokerHand.Cards).ToList();

			if (cardsInHand.Count == 0)
				return res;

			// A straight or better that uses a hero card counts as made, except on a quads or
			// full-house board, where the checks below decide.
			if (_pokerHand.Type.MoreOrEqualThen(PokerHands.Straight)
				&& _boardHand.Type != PokerHands.Quads && _boardHand.Type != PokerHands.FullHouse)
			{
				if (cardsInHand.Count > 0)
				{
					return res;
				}
			}

			if (_boardHand.Type == PokerHands.Quads)
			{
				if (_boardHand.SecondCardNmb == 14)
					return res;

				if (_boardHand.TopCardNmb == 14 && _boardHand.SecondCardNmb == 13)
					return res;
			}

			// On a full-house board, hero only counts as improving with quads, a card matching the
			// hand's TopCardNmb, or a pocket pair matching SecondCardNmb.
			if (_boardHand.Type == PokerHands.FullHouse && (
					_pokerHand.Type == PokerHands.Quads || cardsInHand.Any(_ => _.Rank == _pokerHand.TopCardNmb) ||
					(_heroCardsInHand.IsPair() && cardsInHand.First().Rank == _pokerHand.SecondCardNmb)))
				return res;

			// A pair or trips whose TopCardNmb hero doesn't hold comes from the board, so the hand
			// still falls through as high card.
			if (_pokerHand.Type == PokerHands.ThreeOfAKind || _pokerHand.Type == PokerHands.Pair)
			{
				if (cardsInHand.ContainsCardNumber(_pokerHand.TopCardNmb))
					return res;
			}

			if (_pokerHand.Type == PokerHands.TwoPairs)
			{
				if (cardsInHand.ContainsCardNumber(_pokerHand.TopCardNmb)
					|| cardsInHand.ContainsCardNumber(_pokerHand.SecondCardNmb))
					return res;
			}

			res.IsHighCard = true;

			var boardhighCard = _boardHand.Cards.Max(_ => _.Rank);
			res.HighCard = cardsInHand.WithMaxValue(_ => _.Rank);

			// Both hole cards are compared, not only those in best5. Example: board K-9-4 with
			// hero A-Q gives OneOvercards, because only A beats K.
			if (_heroCardsInHand[0].Rank > boardhighCard && _heroCardsInHand[1].Rank > boardhighCard)
			{
				res.TwoOvercards = true;
			}
			else if (_heroCardsInHand.Max(_ => _.Rank) > boardhighCard)
			{
				res.OneOvercards = true;
			}
			else
			{
				res.NoOvercards = true;
			}

			return res;
		}
	}
}
