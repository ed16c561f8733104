/*
 * Builds a bit mask of HandValues describing how hero's two hole cards play on a given street.
 * GetHandValueMask takes the board cards up to that street and finds the best five cards from
 * board plus hero cards. It also evaluates the board alone, then runs the draw, high-card and pair
 * evaluators. It ORs in one flag for every category that matches, so several bits can be set at
 * once and callers should test bits rather than compare whole values. IsTwoPair separately
 * classifies a best-five hand by how many hero cards it uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
	public class HandValueEvaluator
	{
		
		public static HandValues GetHandValueMask(List<Card> herocards, Board board, Streets street)
		{
			// With no board cards dealt on this street there is nothing to compare against, so no
			// flag is set.
			if (board.IsEmptyOnStreet(street))
			{
				return HandValues.None;
			}

			var boardCards = board.GetCardsOnStreet(street).ToList();

			var best5 = PokerHandEvaluator.GetBest5(boardCards.Union(herocards).ToList());

			var boardHand = PokerHandEvaluator.Evaluate(boardCards);

			var pokerHandType = best5.Type;

			// These are the hero cards that actually play in best5; zero means the board alone
			// makes the best hand, which the mask treats as air.
			var cardsInHand = best5.Cards.Intersect(herocards).ToList();

			var drawRes = (new DrawEvaluate_Holdem(herocards, boardCards)).Evaluate();

			var highCardRes = (new HightCardEvaluate(herocards, best5, boardHand)).Evaluate();
			var pairRes = new PairEvaluate(herocards, best5, boardHand).GetPairType();

			var isHighCard = pairRes.IsPair;
			var pairType = pairRes.PairType;
			var kickerIndex = pairRes.KickerIndex;

			var isAir = highCardRes.IsHighCard || cardsInHand.Count == 0;



			var hands = HandValues.None;
			
			// If the board alone makes one of these hands, the result is FullHouseOrQuads
			// regardless of the hole cards: quads with an ace second card, quads topped by an ace
			// with a king second card, an ace-topped straight flush, or an ace-topped straight
			// when none of the IsRiverBoard3f, 4f or 5f flags is set.
			if ((boardHand.Type == PokerHands.Quads && boardHand.SecondCardNmb == 14)
				||
				(boardHand.Type == PokerHands.Quads && boardHand.TopCardNmb == 14 && boardHand.SecondCardNmb == 13)
				||
				(boardHand.Type == PokerHands.StraightFlush && boardHand.TopCardNmb == 14)
				||
				(boardHand.Type == PokerHands.Straight && boardHand.TopCardNmb == 14 && !board.IsRiverBoard3f && !board.IsRiverBoard4f && !board.IsRiverBoard5f) )
				return HandValues.FullHouseOrQuads;

			// Example: hero A-K on an unpaired 9-7-2 flop plays as high card, giving at least Air
			// | Ahigh | AirWithTwoOvercards, since both A and K exceed 9. TopPair also adds a
			// kicker tier from KickerIndex 1, 2, or 3 and up. Draw flags are gated by LessThen, so
			// a made flush or straight isn't also tagged as its own draw.
			hands = (isAir || cardsInHand.Count == 0 ? HandValues.Air : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 14) ? HandValues.Ahigh : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 13) ? HandValues.Khigh : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 12) ? HandValues.Qhigh : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank < 12) ? HandValues.J2High : HandValues.None)
				| ((isAir && highCardRes.TwoOvercards) ? HandValues.AirWithTwoOvercards : HandValues.None)
				| ((isAir && highCardRes.OneOvercards) ? HandValues.AirWithOneOvercard : HandValues.None)
				| ((isAir && highCardRes.NoOvercards) ? HandValues.AirWithNoOvercards: HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair ) ? HandValues.TopPair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.MiddlePair) ? HandValues.MiddlePair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.LowPair) ? HandValues.LowPair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.OverPair) ? HandValues.OverPair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.PocketMiddlePair) ? HandValues.PocketMiddlePair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.PocketLowPair) ? HandValues.PocketLowPair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex == 1) ? HandValues.TopPairTopKicker : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex == 2) ? HandValues.TopPairSecondKicker : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex >= 3) ? HandValues.TopPairThirdOrLessKicker : HandValues.None)
				| ((isHighCard && pairType == PairTypes.MiddlePair && kickerIndex == 1) ? HandValues.MiddlePairTopKicker : HandValues.None)
				| (best5.Type == PokerHands.TwoPairs && !isAir && !isHighCard ? HandValues.TwoPairs : HandValues.None)
				| (best5.Type == PokerHands.ThreeOfAKind && !isAir && !isHighCard && herocards[0].Rank != herocards[1].Rank ? HandValues.Trips : HandValues.None)
				| (best5.Type == PokerHands.ThreeOfAKind && herocards[0].Rank == herocards[1].Rank ? HandValues.Set : HandValues.None)
				| (pokerHandType == PokerHands.Straight && cardsInHand.Count > 0 ? HandValues.Straight : HandValues.None)
				| (pokerHandType == PokerHands.Flush && cardsInHand.Count>0 ? HandValues.Flush : HandValues.None)
				| ((pokerHandType == PokerHands.Quads || pokerHandType == PokerHands.FullHouse || pokerHandType == PokerHands.StraightFlush) && cardsInHand.Count>0 && !isHighCard && !isAir ? HandValues.FullHouseOrQuads : HandValues.None)
				| ((drawRes.FlushDraw || drawRes.StraightDraw) && (isHighCard) ? HandValues.ComboDrawWithPair : HandValues.None)
				| ((drawRes.FlushDraw && (drawRes.Gutshot || drawRes.StraightDraw) && !isHighCard) ? HandValues.ComboDrawWithoutPair : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.FlushDraw) ? HandValues.FlushDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Straight) && drawRes.StraightDraw) ? HandValues.StraightDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.FlushDraw && drawRes.AhighInFDro) ? HandValues.AhighFlushDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.Backdoor) ? HandValues.BackdoorFlushDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Straight) && drawRes.Gutshot) ? HandValues.Gutshot : HandValues.None);

			return hands;
		}

		/// <summary>
		/// The result is true only when both hero cards appear in best5cards and hero's last card
		/// isn't best5's last card. With no hero card present, hasAir stays true.
		/// </summary>
		public static bool IsTwoPair(List<Card> heroCards, List<Card> best5cards, out bool hasPair, out bool hasAir)
		{
			hasAir = true;
			hasPair = false;

			var cardsInHand = (best5cards.Intersect(heroCards)).ToList();

			if (cardsInHand.Count == 0)
				return false;

			if (cardsInHand.Count == 1)
			{
				// A single hero card that is best5's last card leaves the hand as air; any other
				// single card reports hasPair.
				if (cardsInHand.First() == best5cards.Last())
				{
					return false;
				}
				else
				{
					hasPair = true;
					hasAir = false;
					return false;
				}
			}

			hasAir = false;

			// Both hero cards play, but if hero's last card matches best5's last card it counts as
			// a pair rather than two pair.
			if (heroCards.Last() == best5cards.Last())
			{
				hasPair = true;
				return false;
			}
			
			return true;
		}

	}
}
