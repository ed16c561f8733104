using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Poker
{
	/// <summary>
	/// Card extensions.
	/// </summary>
	public static class CardExtentions
	{
		/// <summary>
		/// Convert rank abbreviation to card rank
		/// </summary>
		/// <param name="rankAbbreviation"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ToCardRank(this string rankAbbreviation)
		{
			// Only single uppercase letters A, K, Q, J, T and digits 2 to 9 are accepted. Ace is
			// high at 14, so ranks run 2 to 14. Anything else, including "10" or lowercase,
			// throws.
			switch (rankAbbreviation)
			{
				case "A":
					return 14;
				case "K":
					return 13;
				case "Q":
					return 12;
				case "J":
					return 11;
				case "T":
					return 10;
				case "9":
					return 9;
				case "8":
					return 8;
				case "7":
					return 7;
				case "6":
					return 6;
				case "5":
					return 5;
				case "4":
					return 4;
				case "3":
					return 3;
				case "2":
					return 2;
				default:
					throw new ArgumentException($"Can't convert \"{rankAbbreviation}\" to cards rank");
			}
		}

		/// <summary>
		/// Convert rank abbreviation to card rank
		/// </summary>
		/// <param name="abbreviationChar"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ToCardRank(this char abbreviationChar)
		{
			switch (abbreviationChar)
			{
				case 'A':
					return 14;
				case 'K':
					return 13;
				case 'Q':
					return 12;
				case 'J':
					return 11;
				case 'T':
					return 10;
				// Unlike the string overload, an unknown character returns 0 instead of throwing,
				// so callers must check for 0.
				default:
					if (abbreviationChar >= '2' && abbreviationChar <= '9')
						return abbreviationChar - '0';

					return 0;
			}
		}

		/// <summary>
		/// Convert suit character in CalsaLia format to CardSuit
		/// </summary>
		/// <param name="suitChar"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Suits? ToCardSuitOrNull(this char suitChar)
		{
			// Only lowercase suit letters map; uppercase or any other character gives null.
			switch (suitChar)
			{
				case 'c':
					return Suits.Clubs;
				case 'h':
					return Suits.Hearts;
				case 's':
					return Suits.Spades;
				case 'd':
					return Suits.Diamonds;
			}

			return null;
		}

		/// <summary>
		/// Get cards from string
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<Card> GetCards(this string str)
		{
			var cards = new List<Card>();

			try
			{
				// Each card takes two characters, so "AhKd" gives two cards and an empty string
				// gives an empty list. An odd length, a null string or a failing Card constructor
				// surfaces as ArgumentException.
				for (int i = 0; i < str.Length; i += 2)
				{
					cards.Add(new Card(str.Substring(i, 2)));
				}
			}
			catch (Exception e)
			{
				throw new ArgumentException($"Can't read cards from \"{str}\"", e);
			}

			return cards;
		}

		/// <summary>
		/// Try read cards from calsalia formated string
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<Card> ReadCards(this string str)
		{
			List<Card> cards = null;

			// A failure gives null, never a partial list.
			if (TryReadCards(str, out cards))
			{
				return cards;
			}

			return null;
		}

		/// <summary>
		/// Try read cards from calsalia formated string
		/// </summary>
		/// <param name="str"></param>
		/// <param name="cards"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryReadCards(this string str, out List<Card> cards)
		{
			var stringReader = new StringReader(str);
			cards = new List<Card>();

			// Makes str.Length / 2 read attempts. On the first null it returns false, and cards
			// keeps only the cards read before it.
			for (int i = 0; i < str.Length / 2; i++)
			{
				var card = stringReader.ReadCard();

				if (card == null)
					return false;

				cards.Add(card);
			}

			return true;
		}
	}
}
