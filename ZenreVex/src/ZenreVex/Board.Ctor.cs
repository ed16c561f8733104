using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex
{
  public partial class Board
  {
    /// <summary>
    /// The board of the cards written one after another ("AhKd7s2c"): its cards by street and what the board
    /// groups read of each street (high cards, pairs, suits, gaps and cards in a row).
    /// </summary>
    public Board(string board)
    {
      // Spaces are dropped, so "Ah Kd 7s" reads as "AhKd7s"; null reads as an empty board.
      BoardStr = (board ?? string.Empty).Replace(" ", string.Empty);
      Cards = new List<Card>();
      // Two characters per card; an odd last character is dropped.
      for (int i = 0; i + 1 < BoardStr.Length; i += 2)
      {
        Cards.Add(new Card(BoardStr.Substring(i, 2)));
      }

      // With fewer than three cards the board is preflop and every street field keeps its default.
      IsEmpty = Cards.Count < 3;
      // The card count is cast to the street (3, 4, 5), so Streets' values must equal those
      // counts; more than five cards count as the river.
      LastStreet = IsEmpty ? Streets.Preflop : (Streets)Math.Min(Cards.Count, 5);
      if (IsEmpty)
      {
        return;
      }

      FlopCards = Cards.GetRange(0, 3);
      // Unlike flopDistinct this keeps repeated ranks, so a pair gives a gap of 0, e.g. A A 7
      // gives gaps 0 and 7.
      var flop = FlopCards.OrderByDescending(x => x.Rank).ToList();
      var flopDistinct = Distinct(FlopCards);
      FlopHighCard = flopDistinct[0];
      // These keep their default when the flop has fewer distinct ranks, e.g. a paired flop has no
      // third card.
      FlopSecondCard = flopDistinct.ElementAtOrDefault(1);
      FlopThirdCard = flopDistinct.ElementAtOrDefault(2);
      IsFlopXXX = flopDistinct.Count == 1;
      IsFlop3f = MaxOfOneSuit(FlopCards) == 3;
      IsFlop2f = MaxOfOneSuit(FlopCards) == 2;
      GapFlop1 = flop[0].Rank - flop[1].Rank;
      GapFlop2 = flop[1].Rank - flop[2].Rank;

      if (Cards.Count < 4)
      {
        return;
      }

      TurnCard = Cards[3];
      TurnBoardCards = Cards.GetRange(0, 4);
      var turnDistinct = Distinct(TurnBoardCards);
      TurnHighCard = turnDistinct[0];
      TurnSecondCard = turnDistinct.ElementAtOrDefault(1);
      // Strictly above every flop card; a turn equal to the top rank is no overcard.
      IsTurnOverCard = FlopCards.All(x => x.Rank < TurnCard.Rank);
      var turnPairs = RankCounts(TurnBoardCards);
      // E.g. K K 7 2 gives "211", K K 7 7 gives "22".
      IsTurnXXYZ = turnPairs == "211";
      IsTurnXXYY = turnPairs == "22";
      IsTurnXXXY = turnPairs == "31";
      IsTurnXXXX = turnPairs == "4";
      var turnSuited = MaxOfOneSuit(TurnBoardCards);
      IsTurn2f = turnSuited == 2;
      IsTurnBoard3f = turnSuited == 3;
      IsTurnBoard4f = turnSuited == 4;
      // Rainbow means four different suits on the four cards.
      IsTurnBoardRainbow = TurnBoardCards.Select(x => x.Suit).Distinct().Count() == 4;
      TurnGaps = Gaps(turnDistinct);
      // Four of a kind leaves no gaps, and both values then fall back to 0.
      MinNonZeroGapTurn = TurnGaps.Where(x => x != 0).DefaultIfEmpty(0).Min();
      MaxGapTurn = TurnGaps.DefaultIfEmpty(0).Max();
      // Needs four distinct ranks; A 2 3 4 counts, the ace also standing for 1.
      IsTurnBoard4s = turnDistinct.Count == 4 && HasInARow(turnDistinct, 4);
      // Left false when the four cards are already in a row.
      IsTurnBoardInARowWith1Gap = !IsTurnBoard4s && turnDistinct.Count == 4 && IsInARowWith1Gap(turnDistinct);

      if (Cards.Count < 5)
      {
        return;
      }

      RiverCard = Cards[4];
      RiverBoardCards = Cards.GetRange(0, 5);
      var riverDistinct = Distinct(RiverBoardCards);
      RiverHighCard = riverDistinct[0];
      RiverSecondCard = riverDistinct.ElementAtOrDefault(1);
      // Strictly above every card of the turn board.
      IsRiverOvercard = TurnBoardCards.All(x => x.Rank < RiverCard.Rank);
      var riverPairs = RankCounts(RiverBoardCards);
      IsRiverXXYYZ = riverPairs == "221";
      IsRiverXXXYZ = riverPairs == "311";
      IsRiverXXXYY = riverPairs == "32";
      IsRiverXXXXY = riverPairs == "41";
      var riverSuited = MaxOfOneSuit(RiverBoardCards);
      IsRiverBoard3f = riverSuited == 3;
      IsRiverBoard4f = riverSuited == 4;
      IsRiverBoard5f = riverSuited == 5;
      IsRiver5s = riverDistinct.Count == 5 && HasInARow(riverDistinct, 5);
      // Left false on a five-card straight, so the two flags never both hold.
      IsRiverBoard4s = !IsRiver5s && HasInARow(riverDistinct, 4);
      IsRiverBoardInARowWith1Gap = CheckRiverInARowWith1Gap(riverDistinct);
    }

    /// <summary>The cards of distinct ranks, the highest first.</summary>
    private static List<Card> Distinct(List<Card> cards)
    {
      return cards.OrderByDescending(x => x.Rank).DistinctBy(x => x.Rank, x => x.Rank).ToList();
    }

    /// <summary>The differences between the ranks one after another (of cards of distinct ranks, the highest first).</summary>
    private static List<int> Gaps(List<Card> distinctCards)
    {
      var gaps = new List<int>();
      for (int i = 1; i < distinctCards.Count; i++)
      {
        gaps.Add(distinctCards[i - 1].Rank - distinctCards[i].Rank);
      }
      return gaps;
    }

    /// <summary>How many cards of each rank, the most first ("211": a pair and two other cards).</summary>
    private static string RankCounts(List<Card> cards)
    {
      return string.Concat(cards.GroupBy(x => x.Rank).Select(x => x.Count()).OrderByDescending(x => x));
    }

    private static int MaxOfOneSuit(List<Card> cards)
    {
      // Throws on an empty list; callers always pass at least three cards.
      return cards.GroupBy(x => x.Suit).Max(x => x.Count());
    }

    /// <summary>Whether count of the ranks follow one another (the ace also below the two).</summary>
    private static bool HasInARow(List<Card> distinctCards, int count)
    {
      var ranks = distinctCards.Select(x => x.Rank).ToList();
      // The ace also counts as 1, e.g. A 5 4 3 2 reads as 14 5 4 3 2 1 and gives a run of 5.
      if (ranks.Contains(14))
      {
        ranks.Add(1);
      }
      int run = 1;
      for (int i = 1; i < ranks.Count; i++)
      {
        run = ranks[i - 1] - ranks[i] == 1 ? run + 1 : 1;
        if (run >= count)
        {
          return true;
        }
      }
      // With no run found, true only when count is 1 or less.
      return count <= 1;
    }

    /// <summary>Whether four cards of distinct ranks lie within five ranks (one missing between them), the ace also
    /// below the two.</summary>
    private static bool IsInARowWith1Gap(List<Card> distinctCards)
    {
      var gaps = string.Concat(Gaps(distinctCards));
      // Gaps joined as digits, e.g. 9 8 6 5 gives "121": four ranks within five.
      if (gaps == "112" || gaps == "211" || gaps == "121")
      {
        return true;
      }
      // An ace with three distinct ranks of 5 or less, e.g. A 5 3 2, lies within the five ranks
      // from ace to five.
      return distinctCards.Any(x => x.Rank == 14) && distinctCards.Count(x => x.Rank <= 5) == 3;
    }
  }
}
