using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex
{
  public partial class Board
  {
    /// <summary>A board from its cards written one after another ("Ah7c2dKs"): the cards of each street, the distinct ranks high to low,
    /// the gaps between them, the pairs, suits and straights on the flop, turn and river that the board masks read.</summary>
    public Board(string boardStr)
    {
      BoardStr = boardStr ?? "";
      Cards = new List<Card>();
      for (int i = 0; i + 1 < BoardStr.Length; i += 2)
        Cards.Add(new Card(BoardStr.Substring(i, 2)));

      IsEmpty = Cards.Count == 0;
      LastStreet = Cards.Count >= 5 ? Streets.River : Cards.Count == 4 ? Streets.Turn : Cards.Count == 3 ? Streets.Flop : Streets.Preflop;
      if (Cards.Count < 3)
        return;

      FlopCards = Cards.Take(3).ToList();
      var flopDistinct = DistinctHighToLow(FlopCards);
      FlopHighCard = flopDistinct[0];
      FlopSecondCard = flopDistinct.ElementAtOrDefault(1);
      FlopThirdCard = flopDistinct.ElementAtOrDefault(2);
      GapFlop1 = FlopSecondCard != null ? FlopHighCard.Rank - FlopSecondCard.Rank : 0;
      GapFlop2 = FlopThirdCard != null ? FlopSecondCard.Rank - FlopThirdCard.Rank : 0;
      IsFlopXXX = flopDistinct.Count == 1;
      IsFlop3f = MaxSameSuit(FlopCards) == 3;
      IsFlop2f = MaxSameSuit(FlopCards) == 2;
      if (Cards.Count < 4)
        return;

      TurnCard = Cards[3];
      TurnBoardCards = Cards.Take(4).ToList();
      var turnDistinct = DistinctHighToLow(TurnBoardCards);
      TurnHighCard = turnDistinct[0];
      TurnSecondCard = turnDistinct.ElementAtOrDefault(1);
      TurnGaps = new List<int>();
      for (int i = 1; i < turnDistinct.Count; i++)
        TurnGaps.Add(turnDistinct[i - 1].Rank - turnDistinct[i].Rank);
      MinNonZeroGapTurn = TurnGaps.Where(x => x > 0).DefaultIfEmpty(0).Min();
      MaxGapTurn = TurnGaps.DefaultIfEmpty(0).Max();
      var turnRankCounts = RankCounts(TurnBoardCards);
      IsTurnXXYZ = turnRankCounts.SequenceEqual(new[] { 2, 1, 1 });
      IsTurnXXYY = turnRankCounts.SequenceEqual(new[] { 2, 2 });
      IsTurnXXXY = turnRankCounts.SequenceEqual(new[] { 3, 1 });
      IsTurnXXXX = turnRankCounts.SequenceEqual(new[] { 4 });
      IsTurnOverCard = TurnCard.Rank > FlopHighCard.Rank;
      int turnSuits = MaxSameSuit(TurnBoardCards);
      IsTurnBoard4f = turnSuits == 4;
      IsTurnBoard3f = turnSuits == 3;
      IsTurn2f = turnSuits == 2;
      IsTurnBoardRainbow = TurnBoardCards.Select(x => x.Suit).Distinct().Count() == 4;
      IsTurnBoard4s = LongestRun(TurnBoardCards) >= 4;
      IsTurnBoardInARowWith1Gap = turnDistinct.Count == 4 && !IsTurnBoard4s && Spans(TurnBoardCards, 4, 5);
      if (Cards.Count < 5)
        return;

      RiverCard = Cards[4];
      RiverBoardCards = Cards.Take(5).ToList();
      var riverDistinct = DistinctHighToLow(RiverBoardCards);
      RiverHighCard = riverDistinct[0];
      RiverSecondCard = riverDistinct.ElementAtOrDefault(1);
      var riverRankCounts = RankCounts(RiverBoardCards);
      IsRiverXXYYZ = riverRankCounts.SequenceEqual(new[] { 2, 2, 1 });
      IsRiverXXXYZ = riverRankCounts.SequenceEqual(new[] { 3, 1, 1 });
      IsRiverXXXYY = riverRankCounts.SequenceEqual(new[] { 3, 2 });
      IsRiverXXXXY = riverRankCounts.SequenceEqual(new[] { 4, 1 });
      IsRiverOvercard = RiverCard.Rank > TurnHighCard.Rank;
      int riverSuits = MaxSameSuit(RiverBoardCards);
      IsRiverBoard5f = riverSuits == 5;
      IsRiverBoard4f = riverSuits == 4;
      IsRiverBoard3f = riverSuits == 3;
      int riverRun = LongestRun(RiverBoardCards);
      IsRiver5s = riverRun >= 5;
      IsRiverBoard4s = riverRun == 4;
      IsRiverBoardInARowWith1Gap = CheckRiverInARowWith1Gap(riverDistinct);
    }

    private static List<Card> DistinctHighToLow(IEnumerable<Card> cards)
    {
      return cards.OrderByDescending(x => x.Rank).GroupBy(x => x.Rank).Select(x => x.First()).ToList();
    }

    /// <summary>How many cards of each rank, most first.</summary>
    private static int[] RankCounts(IEnumerable<Card> cards)
    {
      return cards.GroupBy(x => x.Rank).Select(x => x.Count()).OrderByDescending(x => x).ToArray();
    }

    private static int MaxSameSuit(IEnumerable<Card> cards)
    {
      return cards.GroupBy(x => x.Suit).Max(x => x.Count());
    }

    /// <summary>The ranks, an ace counted high and low.</summary>
    private static HashSet<int> Ranks(IEnumerable<Card> cards)
    {
      var ranks = new HashSet<int>(cards.Select(x => x.Rank));
      if (ranks.Contains(14))
        ranks.Add(1);
      return ranks;
    }

    /// <summary>The most ranks in a row.</summary>
    private static int LongestRun(IEnumerable<Card> cards)
    {
      var ranks = Ranks(cards);
      int longest = 0;
      foreach (int rank in ranks)
      {
        if (ranks.Contains(rank - 1))
          continue;
        int length = 1;
        while (ranks.Contains(rank + length))
          length++;
        if (length > longest)
          longest = length;
      }
      return longest;
    }

    /// <summary>Whether count distinct ranks fit within span ranks in a row (an ace high or low).</summary>
    private static bool Spans(IEnumerable<Card> cards, int count, int span)
    {
      var ranks = Ranks(cards);
      for (int low = 1; low + span - 1 <= 14; low++)
        if (Enumerable.Range(low, span).Count(ranks.Contains) >= count)
          return true;
      return false;
    }
  }
}
