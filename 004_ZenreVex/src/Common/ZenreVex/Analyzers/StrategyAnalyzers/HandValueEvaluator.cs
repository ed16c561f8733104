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
			if (board.IsEmptyOnStreet(street))
			{
				return HandValues.None;
			}

			var boardCards = board.GetCardsOnStreet(street).ToList();

			var best5 = PokerHandEvaluator.GetBest5(boardCards.Union(herocards).ToList());

			var boardHand = PokerHandEvaluator.Evaluate(boardCards);

			var pokerHandType = best5.Type;

			var cardsInHand = best5.Cards.Intersect(herocards).ToList();

			var drawRes = (new DrawEvaluate_Holdem(herocards, boardCards)).Evaluate();

			var highCardRes = (new HightCardEvaluate(herocards, best5, boardHand)).Evaluate();
			var pairRes = new PairEvaluate(herocards, best5, boardHand).GetPairType();

			var isHighCard = pairRes.IsPair;
			var pairType = pairRes.PairType;
			var kickerIndex = pairRes.KickerIndex;

			var isAir = highCardRes.IsHighCard || cardsInHand.Count == 0;



			var hands = HandValues.None;
			
			if ((boardHand.Type == PokerHands.Quads && boardHand.SecondCardNmb == 14)
				||
				(boardHand.Type == PokerHands.Quads && boardHand.TopCardNmb == 14 && boardHand.SecondCardNmb == 13)
				||
				(boardHand.Type == PokerHands.StraightFlush && boardHand.TopCardNmb == 14)
				||
				(boardHand.Type == PokerHands.Straight && boardHand.TopCardNmb == 14 && !board.IsRiverBoard3f && !board.IsRiverBoard4f && !board.IsRiverBoard5f) )
				return HandValues.FullHouseOrQuads;

			hands = (isAir || cardsInHand.Count == 0 ? HandValues.Air : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 14) ? HandValues.AK : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 13) ? HandValues.A : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank == 12) ? HandValues.K : HandValues.None)
				| ((isAir && highCardRes.IsHighCard && highCardRes.HighCard.Rank < 12) ? HandValues.High : HandValues.None)
				| ((isAir && highCardRes.TwoOvercards) ? HandValues.TwoOvercards : HandValues.None)
				| ((isAir && highCardRes.OneOvercards) ? HandValues.OneOvercards : HandValues.None)
				| ((isAir && highCardRes.NoOvercards) ? HandValues.NoOvercards: HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair ) ? HandValues.TopPair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.MiddlePair) ? HandValues.MiddlePair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.LowPair) ? HandValues.LowPair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.OverPair) ? HandValues.OverPair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.PocketMiddlePair) ? HandValues.PocketMiddlePair : HandValues.None)
				| ((isHighCard & pairType == PairTypes.PocketLowPair) ? HandValues.PocketLowPair : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex == 1) ? HandValues.TPTop : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex == 2) ? HandValues.TPSec : HandValues.None)
				| ((isHighCard && pairType == PairTypes.TopPair && kickerIndex >= 3) ? HandValues.TPLow : HandValues.None)
				| ((isHighCard && pairType == PairTypes.MiddlePair && kickerIndex == 1) ? HandValues.MPTop : HandValues.None)
				| (best5.Type == PokerHands.TwoPairs && !isAir && !isHighCard ? HandValues.TwoPair : HandValues.None)
				| (best5.Type == PokerHands.ThreeOfAKind && !isAir && !isHighCard && herocards[0].Rank != herocards[1].Rank ? HandValues.ThreeHoleCards : HandValues.None)
				| (best5.Type == PokerHands.ThreeOfAKind && herocards[0].Rank == herocards[1].Rank ? HandValues.ThreeBoardMadeWS : HandValues.None)
				| (pokerHandType == PokerHands.Straight && cardsInHand.Count > 0 ? HandValues.Straight : HandValues.None)
				| (pokerHandType == PokerHands.Flush && cardsInHand.Count>0 ? HandValues.Flush : HandValues.None)
				| ((pokerHandType == PokerHands.Quads || pokerHandType == PokerHands.FullHouse || pokerHandType == PokerHands.StraightFlush) && cardsInHand.Count>0 && !isHighCard && !isAir ? HandValues.Combo : HandValues.None)
				| ((drawRes.FlushDraw || drawRes.StraightDraw) && (isHighCard) ? HandValues.ComboDraw : HandValues.None)
				| ((drawRes.FlushDraw && (drawRes.Gutshot || drawRes.StraightDraw) && !isHighCard) ? HandValues.Monster : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.FlushDraw) ? HandValues.FlushDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Straight) && drawRes.StraightDraw) ? HandValues.StraightDraw : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.FlushDraw && drawRes.AhighInFDro) ? HandValues.AhighFD : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Flush) && drawRes.Backdoor) ? HandValues.FlushDrawBack : HandValues.None)
				| ((pokerHandType.LessThen(PokerHands.Straight) && drawRes.Gutshot) ? HandValues.Gutshot : HandValues.None);

			return hands;
		}

		public static bool IsTwoPair(List<Card> heroCards, List<Card> best5cards, out bool hasPair, out bool hasAir)
		{
			hasAir = true;
			hasPair = false;

			var cardsInHand = (best5cards.Intersect(heroCards)).ToList();

			if (cardsInHand.Count == 0)
				return false;

			if (cardsInHand.Count == 1)
			{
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

			if (heroCards.Last() == best5cards.Last())
			{
				hasPair = true;
				return false;
			}
			
			return true;
		}

	}
}
