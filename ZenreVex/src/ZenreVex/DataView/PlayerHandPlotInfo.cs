/*
 * Builds a protobuf-serializable snapshot of one seated player for a hand plot, taking name,
 * position, starting stack and cards from the parsed hand, and VPIP/PFR from separately supplied
 * stats.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ProtoBuf;

using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class PlayerHandPlotInfo
	{
		[ProtoMember(1)]
		public string Nickname;
		[ProtoMember(2)]
		public Positions Position;
		[ProtoMember(3)]
		public double Stacksize;
		[ProtoMember(4)]
		public double StacksizeInBb;
		[ProtoMember(5)]
		public double Vpip;
		[ProtoMember(6)]
		public double Pfr;
		[ProtoMember(7)]
		public bool IsHero;
		[ProtoMember(8)]
		public bool PostedStraddle;
		[ProtoMember(9)]
		public string PocketCards;


		/// <summary>
		/// Throws on a null player; a null baseStats is allowed and yields Vpip and Pfr of 0, and
		/// unknown pocket cards leave PocketCards null.
		/// </summary>
		public static PlayerHandPlotInfo FromPlayerInHand(PlayerInHand playerInHand, BaseStats baseStats)
		{
			if (playerInHand == null)
			{
				throw new ArgumentNullException(nameof(playerInHand));
			}

			return new PlayerHandPlotInfo
			{
				Nickname = playerInHand.Nickname,
				Position = playerInHand.Position,
				Stacksize = playerInHand.InitialStacksize,
				StacksizeInBb = playerInHand.InitialStacksizeInBB,
				IsHero = playerInHand.IsHero,

				Vpip = baseStats?.Vpip ?? 0,
				Pfr = baseStats?.Pfr ?? 0,
				PostedStraddle = playerInHand.PostedStraddle,
				PocketCards = playerInHand.PocketCards?.AbbreviationAhJs
			};
		}
	}
}
