/*
 * Describes a poker board as a card string, a card list, per-street card sets, ranked high cards,
 * rank gaps and texture flags. The methods read these fields and give street-sized views: a card
 * prefix, a string prefix, the cards or last card of a street, and whether the flop is paired. All
 * street arithmetic relies on the numeric values of Streets.
 */
#region using
using Common;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace ZenreVex
{
  public partial class Board
  {
    /// <summary>
    /// Two characters per card, as GetStreetBoardString cuts it.
    /// </summary>
    public string BoardStr;
    public Streets LastStreet;
    public List<Card> Cards;

    public List<Card> FlopCards;
    public Card TurnCard;
    public List<Card> TurnBoardCards;
    public Card RiverCard;
    public List<Card> RiverBoardCards;

    public Card FlopHighCard;
    public Card FlopSecondCard;
    public Card FlopThirdCard;
    public Card TurnHighCard;
    public Card TurnSecondCard;
    public Card RiverHighCard;
    public Card RiverSecondCard;

    public int GapFlop1;
    public int GapFlop2;

    public List<int> TurnGaps;
    public int MinNonZeroGapTurn;
    public int MaxGapTurn;

    public bool IsEmpty;
    public bool IsFlop3f;
    public bool IsFlop2f;
    public bool IsTurn2f;
    public bool IsTurnXXYY;
    public bool IsTurnXXYZ;
    public bool IsTurnXXXY;
    public bool IsTurnXXXX;
    public bool IsTurnOverCard;
    public bool IsTurnBoard4f;
    public bool IsTurnBoard3f;
    public bool IsTurnBoardRainbow;
    public bool IsTurnBoard4s;
    public bool IsTurnBoardInARowWith1Gap;
    public bool IsRiverXXYYZ;
    public bool IsRiverXXXYZ;
    public bool IsRiverXXXYY;
    public bool IsRiverXXXXY;
    public bool IsRiverOvercard;
    public bool IsRiverBoard5f;
    public bool IsRiverBoard4f;
    public bool IsRiverBoard3f;
    public bool IsRiver5s;
    public bool IsRiverBoard4s;
    public bool IsRiverBoardInARowWith1Gap;
    public bool IsFlopXXX;

    public bool IsEmptyOnStreet(Streets street)
    {
      // Relies on Streets ordering, so any street after LastStreet counts as empty.
      return street > LastStreet;
    }

    public IEnumerable<Card> GetCardsOnStreet(Streets street)
    {
      // Takes the first (int)street cards, so the enum value acts as a card count; GetRange throws
      // if it exceeds Cards.Count.
      return Cards.GetRange(0, (int)street);
    }

    public bool IsFlopPaired(out int pairedCard, out int thirdCard)
    {
      // On a trips flop (IsFlopXXX) pairedCard stays 0 but the method still returns true with
      // thirdCard set.
      pairedCard = 0;

      if (!IsFlopXXX)
      {
        thirdCard = 0;

        PokerHand pokerHand = PokerHandEvaluator.Evaluate(FlopCards);
        if (pokerHand.Type != PokerHands.Pair)
        {
          // thirdCard and pairedCard are both 0 on this path.
          return false;
        }
        pairedCard = pokerHand.TopCardNmb;
      }

      // Always the rank at index 2, whichever card is unpaired.
      thirdCard = FlopCards[2].Rank;

      return true;
    }

    public List<Card> GetStreetCards(Streets street)
    {
      switch (street)
      {
        case Streets.Flop:
          return FlopCards;
        case Streets.Turn:
          return TurnBoardCards;
        case Streets.River:
          return RiverBoardCards;
        default:
          // Preflop and any other value have no board cards and throw.
          throw new InvalidOperationException();
      }
    }

    public Card GetBoardLastCard(Streets street)
    {
      switch (street)
      {
        case Streets.Turn:
          return TurnCard;
        case Streets.River:
          return RiverCard;
        default:
          throw new InvalidOperationException();
      }
    }

    public string GetStreetBoardString(Streets street)
    {
      string boardString = BoardStr;
      // With (int)street equal to 3 this returns the first 6 characters; a shorter BoardStr
      // throws.
      return boardString.Substring(0, (int)street * 2);
    }

    public override string ToString()
    {
      return BoardStr;
    }

    private bool CheckRiverInARowWith1Gap(List<Card> riverDistinstCards)
    {
      if (IsRiver5s || riverDistinstCards.Count < 4)
      {
        return false;
      }
      string text = null;
      for (int i = 1; i < riverDistinstCards.Count; i++)
      {
        // Joins rank differences between neighbours into one string, e.g. ranks 10,9,8,6 give
        // "112".
        text = string.Concat(text, riverDistinstCards[i - 1].Rank - riverDistinstCards[i].Rank);
      }
      // Each pattern is four distinct ranks spanning five values with one missing.
      if (text.Contains("112") || text.Contains("211") || text.Contains("121"))
      {
        return true;
      }
      if (RiverBoardCards.Any(x => x.Rank == 14))
      {
        // With an ace counted low, three distinct ranks of 5 or lower make four of A-5, e.g.
        // A,5,4,2.
        return RiverBoardCards.Where(x => x.Rank <= 5).DistinctBy(x => x.Rank, x => x.Rank).Count() == 3;
      }
      return false;
    }
  }
}
