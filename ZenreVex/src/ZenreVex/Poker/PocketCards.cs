/*
 * Holds a two-card hand with the cards sorted by rank, and derives its text forms and a preflop
 * grid index from that order. FromCards and the list constructor both reach CreatePocketCards,
 * which sets every property from the two cards. TryParse and FromCards return null on bad input.
 * The constructor throws when the list is null or does not hold exactly two cards.
 */
using JalriVo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// This class represents hole cards
    /// </summary>
    public partial class PocketCards : IEquatable<string>
    {
        /// <summary>
        /// Gives the ranks only, followed by a suffix: nothing for a pair, "s" when both suits
        /// match, "o" otherwise.
        /// </summary>
        public string AbbreviationAJo { get; private set; }     //A9o
        public string AbbreviationAhJs { get; private set; }    //Ah9c
        public Card HighCard { get; private set; }              //Ah
        public Card LowCard { get; private set; }               //Jc
        public List<Card> ListCards { get; private set; }       //Ah, Jc


        /// <summary>
        /// Expects exactly four characters, read as two 2-character card texts, for example "AhJc".
        /// A null, a wrong length, or either half that Card.TryParse rejects returns null instead
        /// of throwing.
        /// </summary>
        public static PocketCards TryParse(string abbreviationAhJs)
        {
            if (abbreviationAhJs == null || abbreviationAhJs.Length != 4)
                return null;

            //Card 1 representetion
            var card1 = Card.TryParse(abbreviationAhJs.Substring(0, 2));
            var card2 = Card.TryParse(abbreviationAhJs.Substring(2, 2));
            if (card1 == null || card2 == null)
                return null;

            return new PocketCards(new Card[] { card1, card2 });
        }

        /// <summary>
        /// Creates a pocket cards die to 2 cards
        /// </summary>
        /// <param name="listCards">2 cards</param>
        public PocketCards(List<Card> listCards)
        {
            if (listCards == null)
                throw new ArgumentException("listCards is null");
            if (listCards.Count != 2)
                throw new ArgumentException(string.Format("Invalid amount of cards in listCards. Expected 2 but was \"{0}\"", listCards.Count));

            CreatePocketCards(listCards[0], listCards[1]);
        }

        /// <summary>
        /// Creates a pocket cards die to 2 cards
        /// </summary>
        /// <param name="cards">2 cards</param>
        public static PocketCards FromCards(params Card[] cards)
        {
            // A null card returns null right away. A count other than two reaches the constructor,
            // which throws; an empty call is one such case.
            var list = new List<Card>();
            foreach (var card in cards)
            {
                if (card == null)
                    return null;

                list.Add(card);
            }

            return new PocketCards(list);
        }

        private void CreatePocketCards(Card a, Card b)
        {
            // With equal ranks, the first argument becomes HighCard. Every derived value below
            // depends on this ordering, so AbbreviationAhJs always lists the higher rank first.
            if (a.Rank >= b.Rank)
            {
                HighCard = a;
                LowCard = b;
            }
            else
            {
                HighCard = b;
                LowCard = a;
            }
            AbbreviationAhJs = HighCard.Abbreviation + LowCard.Abbreviation;

            if (HighCard.Rank == LowCard.Rank)
                AbbreviationAJo = HighCard.RankAbbreviation + LowCard.RankAbbreviation;
            else if (HighCard.Suit == LowCard.Suit)
                AbbreviationAJo = HighCard.RankAbbreviation + LowCard.RankAbbreviation + "s";
            else
                AbbreviationAJo = HighCard.RankAbbreviation + LowCard.RankAbbreviation + "o";

            // The list is rebuilt in high-then-low order, so it may differ from the order of the
            // input.
            ListCards = new List<Card>() { HighCard, LowCard };
        }

        public bool IsSuit()
        {
            return HighCard.Suit == LowCard.Suit;
        }

        public bool IsPair()
        {
            return HighCard.Rank == LowCard.Rank;
        }

        /// <summary>
        /// Get pocket cards cell for building "014 mapping" 
        /// get "index" of pocket hands in the table
        /// </summary>
        public int GetPreflopCellNmb()
        {
            // The cell sits on a 13-wide grid. Pairs lie on the diagonal, suited hands use the
            // high card's row, and offsuit hands swap row and column. Worked numbers: high rank 14
            // with low rank 13 gives 1 when suited and 13*1+0 = 13 when offsuit, and a pair of
            // rank 14 gives 0.
            int cords = 14 - HighCard.Rank;

            if (IsPair()) return 13 * cords + cords;

            if (IsSuit())
                return 13 * (14 - HighCard.Rank) + 14 - LowCard.Rank;
            else
                return 13 * (14 - LowCard.Rank) + 14 - HighCard.Rank;
        }

        public bool Equals(string other)
        {
            // Matches the two card texts in either order, so "JcAh" equals the same hand as
            // "AhJc". The comparison is case-sensitive and exact.
            return AbbreviationAhJs == other || LowCard.Abbreviation + HighCard.Abbreviation == other;
        }

        public override string ToString() => AbbreviationAhJs;
    }
}
