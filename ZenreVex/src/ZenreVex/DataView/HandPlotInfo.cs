/*
 * Holds a protobuf-serializable snapshot of one processed poker hand for plotting: room, raw
 * history text, blinds, game type, currency, and per-player, per-street and showdown data.
 * FromHand builds it from a Hand and fetches each player's base stats through an optional
 * provider. The lookup helpers search Players by nickname or hero flag, and GameTypeString builds
 * a stake-and-game label from the stored amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Database;
using ProtoBuf;

using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// The ProtoMember tag numbers identify fields on the wire, so changing one stops earlier
	/// serialized data from reading back into the same field.
	/// </summary>
	[ProtoContract]
	public class HandPlotInfo
	{
		[ProtoMember(1)]
		public Rooms Room;
		[ProtoMember(2)]
		public string HandHistory;
		[ProtoMember(3)]
		public DateTime DatePlayed;
		[ProtoMember(4)]
		public double SmallBlind;
		/// <summary>
		/// When the hand has no big bet amount, FromHand stores twice the big blind, so a big blind
		/// of 0.5 gives 1.
		/// </summary>
		[ProtoMember(5)]
		public double BigBet;
		[ProtoMember(6)]
		public GameTypeInHand GameType;
		[ProtoMember(7)]
		public Currencies Currency;
		[ProtoMember(8)]
		public List<PlayerHandPlotInfo> Players;
		[ProtoMember(9)]
		public List<StreetHandPlotInfo> StreetInfos;
		[ProtoMember(10)]
		public ResultHandPlotInfo Showdown;

		public int PlayersCount => this.Players.Count;

		public string GameTypeString
		{
			get
			{
				string result;

				// Appending to a null string treats it as empty. A limit hand with BB 2 and big
				// bet 4 gives "2/4 LIM Texas Hold'em", and a pot-limit hand with SB 1, BB 2 and
				// straddle 4 gives "1/2/4 PL Omaha".
				result = null;

				if (this.GameType.IsLimit)
				{
					result += string.Format("{0}/{1} LIM", this.GameType.BBAmount.RoundDeviation().ToInvariantString(), this.BigBet.RoundDeviation().ToInvariantString());
				}
				else
				{
					result += $"{this.SmallBlind.RoundDeviation().ToInvariantString()}/{this.GameType.BBAmount.RoundDeviation().ToInvariantString()}";

					if (this.GameType.HasStraddle)
					{
						result += $"/{this.GameType.Straddle.Value.RoundDeviation().ToInvariantString()}";
					}

					if (this.GameType.IsPotLimit)
					{
						result += " PL";
					}
					else
					{
						result += " NL";
					}

					if (this.GameType.IsCap)
					{
						result += " Cap";
					}
				}

				if (this.GameType.IsOmaha)
				{
					result += " Omaha";
				}
				else
				{
					result += " Texas Hold'em";
				}

				return result;
			}
		}

		public PlayerHandPlotInfo FindPlayer(string nickname)
		{
			return this.Players.FirstOrDefault(x => x.Nickname == nickname);
		}

		/// <summary>
		/// Same search as FindPlayer, but it throws instead of returning null.
		/// </summary>
		public PlayerHandPlotInfo GetPlayer(string nickname)
		{
			var player = this.Players.FirstOrDefault(x => x.Nickname == nickname);

			if (player == null)
			{
				throw new InvalidOperationException($"Player with nickname \"{nickname}\" not found");
			}

			return player;
		}


		public PlayerHandPlotInfo FindHeroPlayer()
		{
			return this.Players.FirstOrDefault(x => x.IsHero);
		}

		public bool IsHero(string nickname)
		{
			// With no hero, null is compared to nickname, so the result is true only for a null
			// nickname.
			return this.Players.FirstOrDefault(x => x.IsHero)?.Nickname == nickname;
		}

		public string GetAlternativeNickname(string nickname)
		{
			// First throws when the nickname is absent.
			var player = this.Players.First(x => x.Nickname == nickname);
			return player.IsHero ? "Hero" : player.Position.ToPosAbbr(this.GameType.TableSize);
		}

		public string GetHerosCards()
		{
			return this.Players.FirstOrDefault(x => x.IsHero)?.PocketCards;
		}

		public static HandPlotInfo FromHand(Hand hand, IBaseStatsProvider baseStatsProvider)
		{
			if (hand == null)
			{
				throw new ArgumentNullException(nameof(hand));
			}

			if (!hand.IsProcessed)
			{
				throw new InvalidOperationException("Hand should be processed");
			}

			return new HandPlotInfo
			{
				Room = hand.Room,
				HandHistory = hand.HHString,
				DatePlayed = hand.DatePlayed,
				SmallBlind = hand.SBAmount,
				BigBet = hand.BigBetAmount ?? 2 * hand.BBAmount,
				GameType = GameTypeInHand.FromHand(hand),
				Players = hand.Players.Select(x =>
				{
					// A null provider passes null stats for every player.
					var baseStats = baseStatsProvider?.Get(x.Nickname, hand.Room);
					return PlayerHandPlotInfo.FromPlayerInHand(x, baseStats);
				}).ToList(),
				StreetInfos = hand.StreetDatas.Select(StreetHandPlotInfo.FromStreetData).ToList(),
				Showdown = ResultHandPlotInfo.FromHand(hand),
				Currency = hand.Currency
			};
		}
	}
}
