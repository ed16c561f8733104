using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Config
{
	[Config]
	[ViewModelAttribute(typeof(ConfigBetSizingViewModel))]
	[ProtoContract]
	public class ConfigBetSizing : SingleFileObject<ConfigBetSizing>, IEquatable<ConfigBetSizing>, IHasDefault<ConfigBetSizing>
	{
		/// <summary>
		/// Protobuf field numbers identify these members in saved files, so renumbering 1 or 2
		/// would stop existing files from mapping onto these fields.
		/// </summary>
		[ProtoMember(1)]
		public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();
		
		[ProtoMember(2)]
		public bool DoNotCalculateBetSizingStats;


		private static ConfigBetSizing I_;
		public static ConfigBetSizing I
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return I_ ?? (I_ = new ConfigBetSizing().Load()); }
		}

		#region IEquatable<ConfigBetSizing>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool Equals(ConfigBetSizing other)
			{
				// Comparison depends on order: SequenceEqual walks both lists pair by pair with
				// the Common comparer, so the same options in a different order compare unequal.
				return BetSizingOptions.SequenceEqual(other.BetSizingOptions, new Common.EqualityComparer<BetSizingOption>()) && 
				       DoNotCalculateBetSizingStats == other.DoNotCalculateBetSizingStats;
			}
		#endregion IEquatable<ConfigBetSizing>

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConfigBetSizing Default()
		{
			// Builds fourteen options with IdShort 1 through 14: six bet buckets from overbet
			// down, a min raise, three call buckets, three fold buckets and one preflop raise.
			// Only the last one sets HandStage, so the rest keep whatever stage a new
			// BetSizingOption starts with, and GetOptions returns them only for that stage.
			return new ConfigBetSizing()
			{
				BetSizingOptions = new List<BetSizingOption>()
				{
					new BetSizingOption()
					{
						// The bet bucket bounds step so that neighbours do not share an end. By
						// these bounds, a 0.7-pot bet falls in 0.6 to 0.799 (IdShort 3), and a
						// 1.5-pot bet falls in 1.001 to infinity (IdShort 1).
						Description = "Overbet",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(1.001, double.PositiveInfinity),
						IdShort = 1,
					},

					new BetSizingOption()
					{
						Description = "0.8-1 pot",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(0.8, 1),
						IdShort = 2,
					},

					new BetSizingOption()
					{
						Description = "0.6-0.8 pot",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(0.6, 0.799),
						IdShort = 3,
					},

					new BetSizingOption()
					{
						Description = "0.4-0.6 pot",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(0.4, 0.599),
						IdShort = 4,
					},

					new BetSizingOption()
					{
						Description = "0.25-0.4 pot",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(0.261, 0.399),
						IdShort = 5,
					},

					new BetSizingOption()
					{
						Description = "≤0.25 pot",
						ActionType = ActionTypes.Bet,
						AmountRange = new Common.Range(0, 0.26),
						IdShort = 6,
					},

					new BetSizingOption()
					{
						Description = "Min Raise",
						ActionType = ActionTypes.Raise,
						AmountRange = new Common.Range(1, 2),
						ToPot = false, 
						ToPrevAction = true,
						IdShort = 7,
						NotAllin = true,
					},

					new BetSizingOption()
					{
						Description = "Call vs overbet",
						ActionType = ActionTypes.Call,
						AmountRange = new Common.Range(1.001, double.PositiveInfinity),
						IdShort = 8,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Call vs bet 0.75-1 pot",
						ActionType = ActionTypes.Call,
						AmountRange = new Common.Range(0.75, 1),
						IdShort = 9,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Call vs bet ≤0.6 pot",
						ActionType = ActionTypes.Call,
						AmountRange = new Common.Range(0, 0.6),
						IdShort = 10,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Fold vs overbet",
						ActionType = ActionTypes.Fold,
						AmountRange = new Common.Range(1.001, double.PositiveInfinity),
						IdShort = 11,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Fold vs bet 0.75-1 pot",
						ActionType = ActionTypes.Fold,
						AmountRange = new Common.Range(0.75, 1),
						IdShort = 12,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Fold vs bet ≤0.6 pot",
						ActionType = ActionTypes.Fold,
						AmountRange = new Common.Range(0, 0.6),
						IdShort = 13,
						StacksizeToXRange = Common.Range.ZeroToInf,
					},

					new BetSizingOption()
					{
						Description = "Raise 2-2.5x",
						HandStage = HandStage.Preflop,
						ActionType = ActionTypes.Raise,
						AmountRange = new Common.Range(2, 2.5),
						IdShort = 14,
						ToPot = false, 
						ToPrevAction = true,
						NotAllin = true,
					},
				}
			};
		}

		/// <summary>
		/// Returns a deferred LINQ query, so filtering runs only when the result is enumerated and
		/// reflects BetSizingOptions at that moment. An option must match both the action type and
		/// the stage.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<BetSizingOption> GetOptions(ActionTypes actionType, HandStage handStage)
		{
			return BetSizingOptions.Where(x => (x.ActionType == actionType && x.HandStage == handStage));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<BetSizingOption> GetOptions(HandStage handStage)
		{
			return BetSizingOptions.Where(x => x.HandStage == handStage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<BetSizingOption> GetAnalogueOptions(ActionTypes actionType, HandStage handStage)
		{
			// Concatenates the GetOptions results for each analogue type in the order
			// GetAnalogActionTypes yields them, so an option matching several analogues appears
			// once per match.
			return actionType.GetAnalogActionTypes().SelectMany(x => GetOptions(x, handStage));
		}
	}
}
