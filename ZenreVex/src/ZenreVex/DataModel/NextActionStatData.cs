/*
 * Records case and opportunity counts for one next action, keyed by a packed byte Mask.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public class NextActionStatData
	{
		[ProtoMember(1)]
		public byte Mask;
		[ProtoMember(2)]
		public int Cases;
		[ProtoMember(3)]
		public int Opps;


		public NextActionStatData()
		{
		}

		/// <summary>
		/// The action type is read from a bit field of Mask through BitHelper.
		/// </summary>
		public ActionTypes ActionType => (ActionTypes) BitHelper.GetBits(Mask, 3, 0);

		public bool IsHerosNextAction => Mask > 8;

		/// <summary>
		/// Each flag adds at most 1, independently of the other.
		/// </summary>
		public void Increment(bool hitCase, bool hitOpp)
		{
			Cases += hitCase ? 1 : 0;
			Opps += hitOpp ? 1 : 0;
		}
	}
}
