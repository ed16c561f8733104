/*
 * Maps the four Suits members to one-letter lowercase abbreviations and back, from either a string
 * or a char.
 */
using System;

namespace ZenreVex.Poker
{
    public static class SuitsExtensions
    {
        public static string ToAbbreviation(this Suits suit)
        {
            switch (suit)
            {
                case Suits.Hearts:
                    return "h";
                case Suits.Spades:
                    return "s";
                case Suits.Clubs:
                    return "c";
                case Suits.Diamonds:
                    return "d";
            }
            // Reached only by a value outside the four listed members.
            throw new NotImplementedException();
        }

        public static Suits ToSuits(this string abbreviation)
        {
            // Matching is exact and case-sensitive, so "H" or "hearts" throws ArgumentException.
            // Null also falls through to the throw.
            switch (abbreviation)
            {
                case "h":
                    return Suits.Hearts;
                case "s":
                    return Suits.Spades;
                case "c":
                    return Suits.Clubs;
                case "d":
                    return Suits.Diamonds;
            }
            throw new ArgumentException(String.Format("Can't convert \"{0}\" to Suits", abbreviation));
        }

        public static Suits ToSuits(this char abbreviation)
        {
            // Works like the string overload for a single character. An uppercase letter throws.
            switch (abbreviation)
            {
                case 'h':
                    return Suits.Hearts;
                case 's':
                    return Suits.Spades;
                case 'c':
                    return Suits.Clubs;
                case 'd':
                    return Suits.Diamonds;
            }
            throw new ArgumentException($"Can't convert \"{abbreviation}\" to Suits");
        }

    }
}
