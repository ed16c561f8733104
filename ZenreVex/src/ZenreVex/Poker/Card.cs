/*
 * Represents one playing card as a rank and a suit, turned to and from a two-character
 * abbreviation through two lookup strings: a rank char's index plus 2 gives the rank, and a suit
 * char's index gives the Suits value. Every way of building a card passes through the rank check
 * in the (int, Suits) constructor, so a card with a rank outside 2..14 can't exist. Equality and
 * hashing use only rank and suit, and == treats two nulls as equal.
 */
using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// One playing card: rank 2..14 (14 is the ace) and suit, written as "Ah", "Td", "2c".
    /// </summary>
    public class Card : IEquatable<Card>
    {
        /// <summary>
        /// 'T' sits at index 8, so it reads as rank 10; 'A' sits at index 12, so it reads as 14.
        /// </summary>
        private const string RankChars = "23456789TJQKA";   //index + 2 is the rank
        /// <summary>
        /// The order must match the Suits enum: 'd' at index 0 is Diamonds and 'h' at index 3 is
        /// Hearts.
        /// </summary>
        private const string SuitChars = "dcsh";            //index is the Suits value

        public int Rank { get; private set; }           //14
        public Suits Suit { get; private set; }         //Hearts

        public string RankAbbreviation => ToRankAbbreviation(Rank);    //A
        public string SuitAbbreviation => Suit.ToAbbreviation();       //h
        public string Abbreviation => RankAbbreviation + SuitAbbreviation; //Ah

        public Card(int rank, Suits suit)
        {
            if (rank < 2 || rank > 14)
                throw new ArgumentException($"Invalid card rank {rank}");
            Rank = rank;
            Suit = suit;
        }

        /// <summary>
        /// Creates a card from its abbreviation ("Ah")
        /// </summary>
        public Card(string abbreviation)
        {
            // Length is checked before indexing, so null, "" or "Ahh" all throw ArgumentException.
            // Lookup is case-sensitive, so "ah" and "AH" throw as well.
            if (abbreviation == null || abbreviation.Length != 2 || !TryParse(abbreviation[0], abbreviation[1], out var card))
                throw new ArgumentException($"Can't convert \"{abbreviation}\" to card");
            Rank = card.Rank;
            Suit = card.Suit;
        }

        /// <summary>
        /// Returns the card of abbreviation ("Ah") or null
        /// </summary>
        public static Card TryParse(string abbreviation)
        {
            if (abbreviation == null || abbreviation.Length != 2)
                return null;
            return TryParse(abbreviation[0], abbreviation[1], out var card) ? card : null;
        }

        public static bool TryParse(char rankChar, char suitChar, out Card card)
        {
            card = null;
            // IndexOf returns -1 for any char not in the string, which the next check turns into a
            // false result instead of a bad card.
            var rankIndex = RankChars.IndexOf(rankChar);
            var suitIndex = SuitChars.IndexOf(suitChar);
            if (rankIndex < 0 || suitIndex < 0)
                return false;
            // For example ('T', 'c') gives rankIndex 8 and suitIndex 1, which is Card(10, Clubs).
            card = new Card(rankIndex + 2, (Suits)suitIndex);
            return true;
        }

        public static string ToRankAbbreviation(int rank)
        {
            if (rank < 2 || rank > 14)
                throw new ArgumentException($"Invalid card rank {rank}");
            // Reverses the lookup in TryParse: rank 10 reads index 8, which is "T".
            return RankChars[rank - 2].ToString();
        }

        public bool Equals(Card other) => !ReferenceEquals(other, null) && Rank == other.Rank && Suit == other.Suit;

        public override bool Equals(object obj) => Equals(obj as Card);

        /// <summary>
        /// Rank * 4 plus a suit of 0..3 gives each of the 52 cards its own code, from 8 for the
        /// deuce of diamonds to 59 for the ace of hearts.
        /// </summary>
        public override int GetHashCode() => Rank * 4 + (int)Suit;

        /// <summary>
        /// A null on the left is handled here. A null on the right reaches Equals(Card), which
        /// returns false for it.
        /// </summary>
        public static bool operator ==(Card a, Card b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

        public static bool operator !=(Card a, Card b) => !(a == b);

        public override string ToString() => Abbreviation;
    }
}
