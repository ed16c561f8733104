/*
 * Describes a poker hand's game type as a protobuf contract: variant, betting structure, cash or
 * tournament, zoom, cap, player count, table size, big blind, buy-in and straddle. FromHand fills
 * it from a Hand, Equals compares two descriptions with tolerant number checks, and the two Hits
 * overloads test whether a hand or table title matches it.
 */
using System;
using Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ProtoBuf;

namespace ZenreVex.Poker
{
	[ProtoContract]
	public class GameTypeInHand : IEquatable<GameTypeInHand>
	{
		[ProtoMember(1, IsRequired = true)]
		public bool IsHoldem;
		[ProtoMember(2)]
		public bool IsOmaha;
		[ProtoMember(3)]
		public bool IsNoLimit;
		[ProtoMember(4)]
		public bool IsPotLimit;
		[ProtoMember(5)]
		public bool IsLimit;
		[ProtoMember(6)]
		public bool IsCash;
		[ProtoMember(7)]
		public bool IsTourney;
		[ProtoMember(8)]
		public bool IsZoom;
		[ProtoMember(9)]
		public bool IsCap;
		[ProtoMember(10)]
		public int PlayersInHand;
		[ProtoMember(11)]
		public int TableSize;
		[ProtoMember(12)]
		public double BBAmount;
		[ProtoMember(13)]
		public double? BuyIn;
		[ProtoMember(14)]
		public double? Straddle;

		/// <summary>
		/// A straddle counts only above 0.001, so a stored 0 or rounding residue reads as none.
		/// </summary>
		public bool HasStraddle => Straddle != null && Straddle.Value > 0.001;

		public static GameTypeInHand FromHand(Hand hand)
		{
			// Holdem is anything not Omaha, and no-limit is neither pot-limit nor limit; Straddle
			// stays null unless the hand has one.
			var info = new GameTypeInHand
			{
				BBAmount = hand.BBAmount,
				BuyIn = hand.TournamentInfo?.BuyIn,
				IsCap = hand.IsCap,
				IsCash = !hand.IsTourney,
				TableSize = hand.TableSize,
				IsLimit = hand.IsLimit,
				IsTourney = hand.IsTourney,
				IsOmaha = hand.IsOmaha,
				IsZoom = hand.IsZoom,
				IsPotLimit = hand.IsPotLimit,
				IsHoldem = !hand.IsOmaha,
				IsNoLimit = !hand.IsPotLimit && !hand.IsLimit,
				PlayersInHand = hand.ActivePlayersCount,
				Straddle = hand.HasStraddle ? hand.Straddle : null,
			};

			return info;
		}

		/// <summary>
		/// Compares variant and limit flags, zoom, cap, player count, big blind, buy-in and
		/// straddle; IsCash, IsTourney and TableSize are not compared.
		/// </summary>
		public bool Equals(GameTypeInHand other)
		{
			if (IsHoldem != other.IsHoldem || IsOmaha != other.IsOmaha || IsNoLimit != other.IsNoLimit || IsPotLimit != other.IsPotLimit || IsLimit != other.IsLimit)
				return false;

			if (IsZoom != other.IsZoom)
				return false;

			if (IsCap != other.IsCap || PlayersInHand != other.PlayersInHand || !BBAmount.IsAlmostEqual(other.BBAmount))
				return false;

			if (!BuyIn.IsAlmostEqual(other.BuyIn))
				return false;

			return Straddle.IsAlmostEqual(other.Straddle);
		}

		public bool Hits(Hand hand)
		{
			// A straddle here requires a nearly equal one in the hand; with none here, the hand's
			// straddle is not checked.
			if (IsTourney != hand.IsTourney
			    || IsZoom != hand.IsZoom
			    || IsCap != hand.IsCap
			    || PlayersInHand != hand.Players.Count
			    || TableSize != hand.TableSize
			    || HasStraddle && (!hand.HasStraddle || !hand.Straddle.IsAlmostEqual(Straddle.Value)))
				return false;

			// A zero big blind matches any stake. A missing buy-in on either side counts as 0
			// against the hand's buy-in with rake, so BuyIn null against a hand without
			// TournamentInfo compares 0 with 0 and passes; a zero buy-in also matches
			// Points-currency tournaments.
			if (BBAmount.IsAlmostZero() || BBAmount.IsAlmostEqual(hand.BBAmount))
				if ((BuyIn ?? 0d).IsAlmostEqual(hand.TournamentInfo?.BuyInWithRake ?? 0d) 
				    || ((BuyIn ?? 0d).IsAlmostZero() && hand.TournamentInfo?.Currency == Currencies.Points))
					if (IsHoldem == !hand.IsOmaha && IsOmaha == hand.IsOmaha && IsNoLimit == (!hand.IsLimit && !hand.IsPotLimit) && IsPotLimit == hand.IsPotLimit && IsLimit == hand.IsLimit && IsCash == !hand.IsTourney)
						return true;

			return false;
		}

		public bool Hits(ClientServerCommon.TableTitleData data)
		{
			if (IsHoldem != data.IsHoldem || IsOmaha != data.IsOmaha || IsNoLimit != (!data.IsLimit && !data.IsPotLimit) || IsPotLimit != data.IsPotLimit || IsLimit != data.IsLimit || IsCash != !data.IsTourney || IsTourney != data.IsTourney)
				return false;

			if (IsCap != data.IsCap)
				return false;

			// A null BuyIn accepts any table; otherwise it is compared with the title's
			// BuyinInCents.
			return (BBAmount.IsAlmostZero() || BBAmount.IsAlmostEqual(data.BBAmount)) && (BuyIn == null || BuyIn.IsAlmostEqual(data.BuyinInCents));
		}
	}
}
