/*
 * Captures one player's outcome for a hand plot: amount won, known cards and, at showdown, either
 * the best five-card hand type or a muck flag, in a protobuf-serializable form.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Database;
using ProtoBuf;

using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class PlayerResultHandPlotInfo
	{
		[ProtoMember(1)]
		public string PocketCards;
		[ProtoMember(2)]
		public PokerHands? HandValue;
		[ProtoMember(3)]
		public bool WentToShowdown;
		[ProtoMember(4)]
		public bool Mucked;
		[ProtoMember(5)]
		public double AmountWon;
		[ProtoMember(6)]
		public string Nickname;

		/// <summary>
		/// The 0.001 tolerance keeps tiny floating-point residues of a zero result from counting as
		/// a win.
		/// </summary>
		public bool IsWinner => this.AmountWon > 0.001;

		public bool HasKnownCards => !string.IsNullOrWhiteSpace(this.PocketCards);

		public static PlayerResultHandPlotInfo FromPlayerInHand(PlayerInHand playerInHand, Hand hand)
		{
			if (playerInHand == null)
			{
				throw new ArgumentNullException(nameof(playerInHand));
			}

			if (hand == null)
			{
				throw new ArgumentNullException(nameof(hand));
			}

			var result = new PlayerResultHandPlotInfo
			{
				Nickname = playerInHand.Nickname,
				AmountWon = playerInHand.AmountWonInHand,
				PocketCards = playerInHand.PocketCards?.AbbreviationAhJs
			};

			// Without a showdown, WentToShowdown, Mucked and HandValue keep their defaults.
			if (hand.HasShowDown)
			{
				result.WentToShowdown = true;

				if (playerInHand.PocketCards != null)
				{
					if (string.IsNullOrWhiteSpace(hand.Board))
					{
						throw new InvalidOperationException("Board can't be null if player went to showdown and has pocket cards");
					}

					// Board and pocket cards are merged with Union, which drops duplicates, and
					// the evaluator picks the best five; only the resulting hand type is stored.
					result.HandValue = PokerHandEvaluator.GetBest5(hand.Board.GetCards().ToList().Union(playerInHand.PocketCards.ListCards).ToList())
						.Type;
				}
				else
				{
					result.Mucked = true;
				}
			}

			return result;
		}
	}
}
