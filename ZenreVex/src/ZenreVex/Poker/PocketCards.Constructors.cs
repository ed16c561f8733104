using System;

namespace ZenreVex.Poker
{
    public partial class PocketCards
    {
        /// <summary>
        /// Creates pocket cards of 2 cards
        /// </summary>
        public PocketCards(params Card[] cards)
        {
            // Exactly two non-null cards are accepted. The string constructor passes null for any
            // abbreviation that is not 4 characters long, so a wrong length ends in this
            // ArgumentException too.
            if (cards == null || cards.Length != 2 || cards[0] == null || cards[1] == null)
                throw new ArgumentException("Pocket cards need 2 cards");

            CreatePocketCards(cards[0], cards[1]);
        }

        /// <summary>
        /// Creates pocket cards of their abbreviation, e.g. "AhJs"
        /// </summary>
        public PocketCards(string abbreviationAhJs)
            : this(abbreviationAhJs?.Length == 4 ? Card.TryParse(abbreviationAhJs.Substring(0, 2)) : null,
                   abbreviationAhJs?.Length == 4 ? Card.TryParse(abbreviationAhJs.Substring(2, 2)) : null)
        {
        }
    }
}
