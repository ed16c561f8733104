/*
 * Filters report hands by preflop and postflop action rows, the action faced preflop, all-in
 * street, last street and players on the flop, and is serialized with protobuf-net. Hits tests one
 * hand, treating an empty list or null value as no constraint; HitsAllHands tells whether nothing
 * is set; Equals compares the criteria with lists taken as unordered. Hits and HitsAllHands read
 * Count on every list, so the lists must be non-null before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public partial class ReportHandDataActionFilter : IEquatable<ReportHandDataActionFilter>
	{
		[ProtoMember(1)]
		public List<PreflopActionRows> PreflopActionRows;

		[ProtoMember(2)]
		public List<PostflopActionRows> FlopActionRows;

		[ProtoMember(3)]
		public List<PostflopActionRows> TurnActionRows;

		[ProtoMember(4)]
		public List<PostflopActionRows> RiverActionRows;

		[ProtoMember(5)]
		public List<PreflopActionFacing> PreflopActionFacing;

		[ProtoMember(6)]
		public Streets? AllInStreet;

		[ProtoMember(9)]
		public Streets? LastStreet;

		[ProtoMember(10)]
		public PlayersCountOnFlop? PlayersCountOnFlop;

		/// <summary>
		/// IsRequired makes protobuf-net write the flag even when false; when true, the preflop
		/// rows must equal the hand's row exactly, when false the hand's row only has to StartsWith
		/// one of them.
		/// </summary>
		[ProtoMember(11, IsRequired = true)]
		public bool IsLastPlayersActionOnStreetPreflop;

		[ProtoMember(12, IsRequired = true)]
		public bool IsLastPlayersActionOnStreetFlop;

		[ProtoMember(13, IsRequired = true)]
		public bool IsLastPlayersActionOnStreetTurn;

		[ProtoMember(14, IsRequired = true)]
		public bool IsLastPlayersActionOnStreetRiver;

		public bool Hits(ReportHandData data)
		{
			// Failing any one set criterion rejects the hand; e.g. FlopActionRows holding one row
			// with IsLastPlayersActionOnStreetFlop false accepts every hand whose FlopActionRow
			// StartsWith that row.
			if (
				(PreflopActionFacing.Count > 0 && !PreflopActionFacing.Any(x => x == data.PreflopActionFacing))
				|| (PreflopActionRows.Count > 0 && !(IsLastPlayersActionOnStreetPreflop ? PreflopActionRows.Any(x => x == data.PreflopActionRow) : PreflopActionRows.Any(x => data.PreflopActionRow.StartsWith(x))))
				|| (FlopActionRows.Count > 0 && !(IsLastPlayersActionOnStreetFlop ? FlopActionRows.Any(x => x == data.FlopActionRow) : FlopActionRows.Any(x => data.FlopActionRow.StartsWith(x))))
				|| (TurnActionRows.Count > 0 &&  !(IsLastPlayersActionOnStreetTurn ? TurnActionRows.Any(x => x == data.TurnActionRow) : TurnActionRows.Any(x => data.TurnActionRow.StartsWith(x))))
				|| (RiverActionRows.Count > 0 && !(IsLastPlayersActionOnStreetRiver ? RiverActionRows.Any(x => x == data.RiverActionRow) : RiverActionRows.Any(x => data.RiverActionRow.StartsWith(x))))
				|| (AllInStreet != null && AllInStreet != data.AllInStreet)
				|| (LastStreet != null && data.LastStreet != LastStreet))
				return false;
			// Reached only after every other check passed, so a set PlayersCountOnFlop alone
			// decides the result.
			if (PlayersCountOnFlop != null)
				return data.PlayersCountOnFlop == PlayersCountOnFlop.Value;
			return true;
		}

		public bool HitsAllHands()
		{
			// True only when all five lists are empty and AllInStreet, LastStreet and
			// PlayersCountOnFlop are null, the one case where Hits accepts any hand.
			if (
				PreflopActionRows.Count
				+ FlopActionRows.Count
				+ TurnActionRows.Count
				+ RiverActionRows.Count
				+ PreflopActionFacing.Count
				+ (AllInStreet == null ? 0 : 1)
				+ (LastStreet == null ? 0 : 1) == 0
				&& PlayersCountOnFlop == null
				)
				return true;
			return false;
		}

		public bool Equals(ReportHandDataActionFilter other)
		{
			// Lists are compared as unordered collections; the nullable fields go through
			// object.Equals, so two nulls count as equal.
			if (!Equals(PlayersCountOnFlop, other.PlayersCountOnFlop) || IsLastPlayersActionOnStreetPreflop != other.IsLastPlayersActionOnStreetPreflop
				|| IsLastPlayersActionOnStreetFlop != other.IsLastPlayersActionOnStreetFlop
				|| IsLastPlayersActionOnStreetTurn != other.IsLastPlayersActionOnStreetTurn
				|| !PreflopActionFacing.ContainstSameElementsRegardlessOrder(other.PreflopActionFacing)
				|| !PreflopActionRows.ContainstSameElementsRegardlessOrder(other.PreflopActionRows)
				|| !FlopActionRows.ContainstSameElementsRegardlessOrder(other.FlopActionRows)
				|| !TurnActionRows.ContainstSameElementsRegardlessOrder(other.TurnActionRows)
				|| !RiverActionRows.ContainstSameElementsRegardlessOrder(other.RiverActionRows)
				|| !Equals(AllInStreet, other.AllInStreet)
				|| !Equals(LastStreet, other.LastStreet)
				|| IsLastPlayersActionOnStreetRiver != other.IsLastPlayersActionOnStreetRiver)
				return false;
			return true;
		}
	}
}
