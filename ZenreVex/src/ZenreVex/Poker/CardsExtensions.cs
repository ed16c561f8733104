using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Extensions for lists of cards (pocket cards, boards, made hands)
    /// </summary>
    public static class CardsExtensions
    {
        /// <summary>
        /// True if there are two or more cards, all of one rank
        /// </summary>
        public static bool IsPair(this List<Card> cards) => cards.Count >= 2 && cards.All(x => x.Rank == cards[0].Rank);

        /// <summary>
        /// True if there are two or more cards, all of one suit
        /// </summary>
        public static bool IsSuit(this List<Card> cards) => cards.Count >= 2 && cards.All(x => x.Suit == cards[0].Suit);

        /// <summary>
        /// Suits of the cards as a string, e.g. "hhs"
        /// </summary>
        public static string GetSuitStr(this List<Card> cards) => string.Concat(cards.Select(x => x.SuitAbbreviation));

        /// <summary>
        /// Rank as in Card.Rank, 14 for the ace.
        /// </summary>
        public static bool ContainsCardNumber(this IEnumerable<Card> cards, int rank) => cards.Any(x => x.Rank == rank);

        /// <summary>
        /// One card of each rank
        /// </summary>
        public static List<Card> SelectDistictCards(this IEnumerable<Card> cards) => cards.GroupBy(x => x.Rank).Select(x => x.First()).ToList();

        /// <summary>
        /// Ranks of the cards, highest first
        /// </summary>
        public static List<int> GetCardValuesSorted(this IEnumerable<Card> cards) => cards.Select(x => x.Rank).OrderByDescending(x => x).ToList();

        /// <summary>
        /// Cards written together ("AhJs") written apart: "Ah Js" with a space as the separator
        /// </summary>
        public static string SplitCards(this string cards, string separator)
        {
            var result = new List<string>();
            // A trailing odd char is dropped: "AhJsQ" gives "Ah Js" with a space as the separator.
            for (int i = 0; i + 1 < cards.Length; i += 2)
                result.Add(cards.Substring(i, 2));
            return string.Join(separator, result);
        }
    }
}
