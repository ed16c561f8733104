using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player of an all-in showdown: the cards shown, and what the calculation gives him.
    /// </summary>
    public class AllinEvPlayerData
    {
        public string Nickname;
        public PocketCards Cards;

        /// <summary>What the player wins on average from the pots he contests.</summary>
        public double AllinEv;

        /// <summary>The player's share (0 to 1) of the pot that all the players contest, ties split.</summary>
        public double WinChance;
    }

    /// <summary>
    /// Equities of the players of an all-in showdown: every board that can still come is dealt when they are
    /// few enough (from the flop on), else a fixed sample of them (preflop), so that the same hand gives the same figures.
    /// </summary>
    public static class AllinEvHelper
    {
        /// <summary>
        /// Preflop heads-up, 48 cards remain and C(48,5) = 1712304 boards exist, so a sample is
        /// used. On the flop C(45,2) = 990 boards, so all are dealt.
        /// </summary>
        private const int MaxBoardsToEnumerate = 50000;
        private const int SampledBoards = 20000;
        /// <summary>
        /// A fixed seed makes the same hand give the same figures. Changing it or SampledBoards
        /// changes preflop results.
        /// </summary>
        private const int SampleSeed = 20160517;

        /// <summary>
        /// Each player's all-in EV over the pots: a pot is played out on its board among its pretenders.
        /// Returns the players given, with AllinEv and WinChance filled.
        /// </summary>
        public static List<AllinEvPlayerData> CalculateAllinEv(List<AllinEvPlayerData> players, List<SidePotData> sidePots)
        {
            // Every player's cards are out of the deck, including those of players outside a given
            // side pot.
            var deadCards = players.SelectMany(x => x.Cards.ListCards).ToList();
            for (var p = 0; p < sidePots.Count; p++)
            {
                var pot = sidePots[p];
                var pretenders = players.Where(x => pot.Pretenders.Contains(x.Nickname)).ToList();
                var board = ParseBoard(pot.Board);
                var equities = CalculateEquities(pretenders.Select(x => x.Cards.ListCards).ToList(), board, deadCards);
                for (var i = 0; i < pretenders.Count; i++)
                {
                    // Adds to whatever AllinEv holds on entry. For example, a pot of 100 with
                    // equity 0.25 adds 25.
                    pretenders[i].AllinEv += pot.PotSize * equities[i];
                    // Only the first pot sets WinChance.
                    if (p == 0)
                        pretenders[i].WinChance = equities[i];
                }
            }
            foreach (var player in players)
                player.AllinEv = Math.Round(player.AllinEv, 2);
            return players;
        }

        /// <summary>
        /// The players' equities in percents, in their order, on the board given (null or "" for preflop).
        /// </summary>
        public static List<double> CalculateAllinEquity(List<PocketCards> pocketCards, string board)
        {
            var boardCards = ParseBoard(board);
            var hands = pocketCards.Select(x => x.ListCards).ToList();
            // The hands themselves are the dead cards, and equities come as percents: a share of
            // 0.5 gives 50.
            return CalculateEquities(hands, boardCards, hands.SelectMany(x => x).ToList())
                .Select(x => Math.Round(x * 100, 2)).ToList();
        }

        /// <summary>
        /// Each hand's share (0 to 1) of a pot played out on the board, ties split; deadCards are out of the deck.
        /// </summary>
        private static List<double> CalculateEquities(List<List<Card>> hands, List<Card> board, List<Card> deadCards)
        {
            var shares = new double[hands.Count];
            var deck = FullDeck().Where(x => !deadCards.Contains(x) && !board.Contains(x)).ToList();
            // With a full board, 0 cards are missing, so a single empty runout is evaluated.
            var missing = 5 - board.Count;
            var boards = 0;
            foreach (var runout in Runouts(deck, missing))
            {
                var fullBoard = board.Concat(runout).ToList();
                // Max picks the winner, so a higher Rank must mean a better hand.
                var ranks = hands.Select(x => PokerHandEvaluator.GetBest5(x.Concat(fullBoard).ToList()).Rank).ToList();
                var best = ranks.Max();
                var winners = ranks.Count(x => x == best);
                for (var i = 0; i < hands.Count; i++)
                    if (ranks[i] == best)
                        shares[i] += 1.0 / winners;
                boards++;
            }
            // No runouts at all gives 0 rather than dividing by zero.
            return shares.Select(x => boards == 0 ? 0 : x / boards).ToList();
        }

        /// <summary>The cards of a board written as "Ah7c2d"; none for null or "".</summary>
        private static List<Card> ParseBoard(string board)
        {
            var cards = new List<Card>();
            // Reads pairs of characters, so "Ah7c2d" gives Ah, 7c and 2d. A trailing odd character
            // is ignored.
            for (var i = 0; i + 1 < (board?.Length ?? 0); i += 2)
                cards.Add(new Card(board.Substring(i, 2)));
            return cards;
        }

        private static IEnumerable<List<Card>> Runouts(List<Card> deck, int count)
        {
            if (Combinations(deck.Count, count) <= MaxBoardsToEnumerate)
                return AllRunouts(deck, count, 0);
            return SampledRunouts(deck, count);
        }

        private static IEnumerable<List<Card>> AllRunouts(List<Card> deck, int count, int start)
        {
            if (count == 0)
            {
                yield return new List<Card>();
                yield break;
            }
            // Stopping at deck.Count - count leaves room for the remaining cards, so each
            // combination comes once, in deck order. Each yielded list is a new one.
            for (var i = start; i <= deck.Count - count; i++)
                foreach (var rest in AllRunouts(deck, count - 1, i + 1))
                {
                    rest.Insert(0, deck[i]);
                    yield return rest;
                }
        }

        private static IEnumerable<List<Card>> SampledRunouts(List<Card> deck, int count)
        {
            var random = new Random(SampleSeed);
            var cards = deck.ToArray();
            for (var n = 0; n < SampledBoards; n++)
            {
                // A partial Fisher-Yates shuffle: only the first count slots are shuffled.
                // Carrying the array over between samples keeps each draw uniform, but boards may
                // repeat.
                for (var i = 0; i < count; i++)
                {
                    // The upper bound is exclusive, so j runs from i to the last card.
                    var j = random.Next(i, cards.Length);
                    var card = cards[i];
                    cards[i] = cards[j];
                    cards[j] = card;
                }
                // Copied out, so the next shuffle cannot change a runout already yielded.
                yield return cards.Take(count).ToList();
            }
        }

        private static long Combinations(int n, int k)
        {
            long result = 1;
            for (var i = 1; i <= k; i++)
                result = result * (n - k + i) / i;
            return result;
        }

        private static IEnumerable<Card> FullDeck()
        {
            // Ranks run from 2 to 14, with the ace as 14, for each Suits value.
            foreach (Suits suit in Enum.GetValues(typeof(Suits)))
                for (var rank = 2; rank <= 14; rank++)
                    yield return new Card(rank, suit);
        }
    }
}
