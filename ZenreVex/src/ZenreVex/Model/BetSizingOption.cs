/*
 * Holds one bet-sizing option for an action type and hand stage, and protobuf-net serializes it by
 * numbered members. The fluent setters change the instance and return it, so calls can be chained.
 * The InBB and previous-action setters also clear ToPot, which switches away from pot-relative
 * sizing. Equals compares the fields one by one, and GetKey reduces an option to its action type
 * and hand stage.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;
using System;


namespace ZenreVex.Model
{
	[ProtoContract]
	public partial class BetSizingOption : IEquatable<BetSizingOption>
	{
		/// <summary>
		/// Member numbers identify fields in serialized data, so renumbering breaks reading data
		/// written before; number 4 is not assigned.
		/// </summary>
		[ProtoMember(1)]
		public int IdShort;

		[ProtoMember(2)]
		public string Description;

		/// <summary>
		/// IsRequired makes protobuf-net write this value even when it holds the default.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public ActionTypes ActionType;

		[ProtoMember(5, IsRequired = true)]
		public HandStage HandStage;

		[ProtoMember(6)]
		public Range AmountRange;

		[ProtoMember(7, IsRequired = true)]
		public bool ToPot;

		[ProtoMember(8)]
		public bool InBB;

		[ProtoMember(9)]
		public bool ToPrevAction;
		
		[ProtoMember(10)]
		public Range StacksizeToXRange;

		[ProtoMember(11)]
		public bool IsAllin;

		[ProtoMember(12)]
		public bool NotAllin;

		[ProtoMember(13)]
		public bool InM;

		public BetSizingOption WithAmountRange(double left, double right)
		{
			AmountRange = new Range(left, right);
			return this;
		}

		public BetSizingOption SetInBB(bool value = true)
		{
			ToPot = false;
			InBB = value;
			return this;
		}

		public BetSizingOption SetToPrevAction(bool value = true)
		{
			ToPot = false;
			ToPrevAction = value;
			return this;
		}

		public BetSizingOption WithStackToPrevAction(double from, double to)
		{
			// Unlike SetToPrevAction, this leaves ToPot unchanged.
			ToPrevAction = true;
			StacksizeToXRange = new Range(from, to);
			return this;
		}

		public bool Equals(BetSizingOption other)
		{
			if (other == null)
				return false;

			return other.IdShort == IdShort
				   && other.Description == Description
				   && other.ActionType == ActionType
				   && other.HandStage == HandStage
				   && other.AmountRange.Equals(AmountRange)
				   && other.ToPot == ToPot
				   && other.InBB == InBB
				   && other.ToPrevAction == ToPrevAction
				   && other.StacksizeToXRange.Equals(StacksizeToXRange)
				   && other.IsAllin == IsAllin
				   && other.NotAllin == NotAllin;
		}

		public BetSizingOptionKey GetKey()
		{
			// Only the action type and hand stage go into the key, so options that differ only in
			// amounts share one key.
			BetSizingOptionKey betSizingOptionKey = new BetSizingOptionKey();
			betSizingOptionKey.ActionType = ActionType;
			betSizingOptionKey.HandStage = HandStage;
			return betSizingOptionKey;
		}
	}
}
