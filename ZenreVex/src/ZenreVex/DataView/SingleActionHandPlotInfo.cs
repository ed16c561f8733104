/*
 * Protobuf-serializable record of one player action for the hand plot, copied field by field from
 * a parsed ActionInHand.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Database;
using ProtoBuf;

using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class SingleActionHandPlotInfo : IActionHandPlotInfo
	{
		[ProtoMember(1)]
		public string Nickname;
		[ProtoMember(2)]
		public ActionTypes Type;
		[ProtoMember(3)]
		public bool IsAllin;
		[ProtoMember(4)]
		public double Amount;

		/// <summary>
		/// Lets callers detect folds without comparing ActionTypes themselves.
		/// </summary>
		public bool IsFoldAction => this.Type == ActionTypes.Fold;

		/// <summary>
		/// Throws ArgumentNullException on null; otherwise copies nickname, type, all-in flag and
		/// amount unchanged.
		/// </summary>
		public static SingleActionHandPlotInfo FromActionInHand(ActionInHand action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			return new SingleActionHandPlotInfo
			{
				Nickname = action.Nickname,
				Type = action.Type,
				IsAllin = action.IsAllin,
				Amount = action.Amount
			};
		}
	}
}
