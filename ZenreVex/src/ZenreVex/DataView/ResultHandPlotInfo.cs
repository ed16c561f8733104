/*
 * Summarises a hand's result for plotting: whether it reached showdown, plus one
 * PlayerResultHandPlotInfo for each player who did not fold, in the hand's player order.
 */
using System.Linq;
using ProtoBuf;

using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class ResultHandPlotInfo
	{
		[ProtoMember(1)]
		public System.Collections.Generic.List<PlayerResultHandPlotInfo> PlayerResults;
		[ProtoMember(2)]
		public bool HasShowdown;

		public static ResultHandPlotInfo FromHand(Hand hand)
		{
			return new ResultHandPlotInfo
			{
				HasShowdown = hand.HasShowDown,
				PlayerResults = hand.Players
					.Where(x => !x.IsFolded)
					.Select(x => PlayerResultHandPlotInfo.FromPlayerInHand(x, hand)).ToList()
			};
		}
	}
}
