/*
 * Stores the display settings for the preflop diagram: background and foreground strings, two
 * lists of color bands for the second diagram, display toggles, and named hand groups for the
 * alternative range. The shared instance comes from I, which loads once and then returns the
 * cached object. A static constructor fills the static brush and the static PreflopRangeGroups
 * list once per process. These static fields carry no ProtoMember, so they stay out of saved
 * files. Default builds its own color bands and hand groups and leaves the string fields null and
 * the flags false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Config
{
	[ProtoContract]
	[Config]
	[ViewModelAttribute(typeof(ConfigPreflopDiagramViewModel))]
	[Serializable]
	public class ConfigPreflopDiagram : SingleFileObject<ConfigPreflopDiagram>, IHasDefault<ConfigPreflopDiagram>
	{
		private static ConfigPreflopDiagram I_;

		public static ConfigPreflopDiagram I
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return I_ ?? (I_ = new ConfigPreflopDiagram().Load()); }
		}

		#region RestrictedDiagram
			public static Brush RestrictedDiagramTextForegound;
		#endregion RestrictedDiagram

		#region Main Diagram
			/// <summary>
			/// Members 1 to 18 are protobuf field numbers tied to saved files, so a new setting
			/// needs a number that is still unused.
			/// </summary>
			[ProtoMember(1)]
			public string OffsuitBackground;

			[ProtoMember(2)]
			public string SuitBackground;

			[ProtoMember(3)]
			public string PairsBackground;

			[ProtoMember(4)]
			public string Foreground;

			[ProtoMember(5)]
			public int LastCreatedDiagramSizeId;
		#endregion Main Diagram

		#region Second Diagram
			/// <summary>
			/// Each ColorRange pairs a lower bound and an upper bound with an ARGB hex color
			/// string. Default chains the bands so that each upper bound is the next band's lower
			/// bound.
			/// </summary>
			[ProtoMember(6)]
			public List<ColorRange> RaiseColorRanges = new List<ColorRange>();

			[ProtoMember(7)]
			public List<ColorRange> CallColorRanges = new List<ColorRange>();

			[ProtoMember(8)]
			public bool DoNotDisplaySecondDiagramAtAll;

			[ProtoMember(9)]
			public bool DisplaySecondDiagramSeparateInStatsPopup;

			[ProtoMember(10)]
			public bool DoNotDisplaySecondDiagramInMainPopup;

			[ProtoMember(11)]
			public bool DoNotDisplayDoubleDiagramInHUD;
		#endregion Second Diagram

		#region Alternative Range

			[ProtoMember(12)]
			public List<PreflopRangeGroup> ActionProfitRanges = new List<PreflopRangeGroup>();

			/// <summary>
			/// IsRequired makes protobuf-net write this flag even when it is false, so a saved
			/// false is kept explicitly instead of being left out as a default.
			/// </summary>
			[ProtoMember(13, IsRequired = true)]
			public bool DisplayAlternativeRangeInHUD;

			[ProtoMember(14, IsRequired = true)]
			public bool DisplayAlternativeRangeInPopups;

			[ProtoMember(15, IsRequired = true)]
			public bool DisplayAlternativeRangeInStatInfo;

			[ProtoMember(16)]
			public bool SeparateAlternativeRangeInStatInfo;

			[ProtoMember(17)]
			public bool ExcludeIfFacedRaiseOrBetInRangeResearch;

			[ProtoMember(18)]
			public bool ExcludeIfFacedRaiseOrBetInHudPopups;
		#endregion Alternative Range

		#region Ranges for Diagrams
		
			/// <summary>
			/// Each group pairs a label with a comma-separated list of hand codes. Pairs are two
			/// equal ranks, suited hands end in s and offsuit hands end in o.
			/// </summary>
			public static List<PreflopRangeGroup> PreflopRangeGroups;

			static ConfigPreflopDiagram()
			{
				RestrictedDiagramTextForegound = Brushes.White;

				PreflopRangeGroups = new List<PreflopRangeGroup>()
				{
					new PreflopRangeGroup("Premium AQ+,JJ+", "AA,AKs,AQs,AKo,KK,AQo,QQ,JJ"),
					new PreflopRangeGroup("Top QJ+,88+", "AA,AKs,AQs,AJs,AKo,KK,KQs,KJs,AQo,KQo,QQ,QJs,AJo,KJo,QJo,JJ,TT,99,88"),
					new PreflopRangeGroup("Strong Suited Connectors", "KTs,QJs,QTs,Q9s,JTs,J9s,T9s,T8s,98s,87s,76s,65s,54s"),
					new PreflopRangeGroup("Weak Suited Connectors", "Q8s,J8s,T7s,97s,96s,86s,85s,75s,65s,64s,54s,53s,43s,42s,32s,74s"),
					new PreflopRangeGroup("Offsuited Connectors", "KTo,QTo,JTo,Q9o,J9o,T9o,K8o,Q8o,J8o,T8o,98o"),
					new PreflopRangeGroup("Small Pocket Pairs", "77,66,55,44,33,22"),
					new PreflopRangeGroup("K8-K9, A8-AT", "A8s,A9s,ATs,ATo,A9o,A8o,K9s,K9o,K8s,K9s"),
					new PreflopRangeGroup("Suited Weak Aces", "A7s,A6s,A5s,A4s,A3s,A2s"),
					new PreflopRangeGroup("Offsuited Weak Aces", "A7o,A6o,A5o,A4o,A3o,A2o"),
					new PreflopRangeGroup("Suited Trash", "K7s,K6s,K5s,K4s,K3s,K2s,Q7s,Q6s,Q5s,Q4s,Q3s,Q2s,J7s,J6s,J5s,J4s,J3s,J2s,T6s,T5s,T4s,T3s,T2s,95s,94s,93s,92s,84s,83s,82s,74s,73s,72s,63s,62s,52s"),
					new PreflopRangeGroup("Offsuited Trash", "K7o,Q7o,J7o,T7o,97o,87o,K6o,Q6o,J6o,T6o,96o,86o,76o,K5o,Q5o,J5o,T5o,95o,85o,75o,65o,K4o,Q4o,J4o,T4o,94o,84o,74o,64o,54o,K3o,Q3o,J3o,T3o,93o,83o,73o,63o,53o,43o,K2o,Q2o,J2o,T2o,92o,82o,72o,62o,52o,42o,32o"),
				};
			}
		#endregion Ranges for Diagrams

		public ConfigPreflopDiagram Default()
		{
			// By these bounds, a value of 0.5 lies in the 0.3 to 0.75 band and takes that band's
			// color in both the raise list and the call list. Values of 5 and above fall into the
			// last band, which has no upper end.
			var result = new ConfigPreflopDiagram() 
			{
				RaiseColorRanges = new List<ColorRange>()
					{
						new ColorRange(0, 0.1, "#FF024A02"),
						new ColorRange(0.1, 0.3, "#FF167303"),
						new ColorRange(0.3, 0.75, "#FF04BD05"),
						new ColorRange(0.75, 2, "#FF07F717"),
						new ColorRange(2, 5, "#FF8FED06"),
						new ColorRange(5, double.PositiveInfinity, "#FFD9F706"),
					},
					CallColorRanges = new List<ColorRange>()
					{
						new ColorRange(0, 0.1, "#FF022E54"),
						new ColorRange(0.1, 0.3, "#FF033685"),
						new ColorRange(0.3, 0.75, "#FF0555B2"),
						new ColorRange(0.75, 2, "#FF0592F2"),
						new ColorRange(2, 5, "#FF09D1FF"),
						new ColorRange(5, double.PositiveInfinity, "#FF02F5EA"),
					},

					#region Diagrams
						ActionProfitRanges = new List<PreflopRangeGroup>()
						{
							new PreflopRangeGroup("Premium AQ+,JJ+", "AA,AKs,AQs,AKo,KK,AQo,QQ,JJ"),
							new PreflopRangeGroup("Top QJ+,88+", "AA,AKs,AQs,AJs,AKo,KK,KQs,KJs,AQo,KQo,QQ,QJs,AJo,KJo,QJo,JJ,TT,99,88"),
							new PreflopRangeGroup("Strong Suited Connectors", "KTs,QJs,QTs,Q9s,JTs,J9s,T9s,T8s,98s,87s,76s,65s,54s"),
							new PreflopRangeGroup("Weak Suited Connectors", "Q8s,J8s,T7s,97s,96s,86s,85s,75s,65s,64s,54s,53s,43s,42s,32s,74s"),
							new PreflopRangeGroup("Offsuited Connectors", "KTo,QTo,JTo,Q9o,J9o,T9o,J8o,T8o,98o,87o"),
							new PreflopRangeGroup("Small Pocket Pairs", "77,66,55,44,33,22"),
							new PreflopRangeGroup("K8-K9, A8-AT", "A8s,A9s,ATs,ATo,A9o,A8o,K9s,K9o,K8s,K9s"),
							new PreflopRangeGroup("Suited Weak Aces", "A7s,A6s,A5s,A4s,A3s,A2s"),
							new PreflopRangeGroup("Offsuited Weak Aces", "A7o,A6o,A5o,A4o,A3o,A2o"),
							new PreflopRangeGroup("Suited Trash", "K7s,K6s,K5s,K4s,K3s,K2s,Q7s,Q6s,Q5s,Q4s,Q3s,Q2s,J7s,J6s,J5s,J4s,J3s,J2s,T6s,T5s,T4s,T3s,T2s,95s,94s,93s,92s,84s,83s,82s,74s,73s,72s,63s,62s,52s"),
							new PreflopRangeGroup("Offsuited Trash", "K7o,Q7o,J7o,T7o,97o,87o,K6o,Q6o,J6o,T6o,96o,86o,76o,K5o,Q5o,J5o,T5o,95o,85o,75o,65o,K4o,Q4o,J4o,T4o,94o,84o,74o,64o,54o,K3o,Q3o,J3o,T3o,93o,83o,73o,63o,53o,43o,K2o,Q2o,J2o,T2o,92o,82o,72o,62o,52o,42o,32o"),
						},
					#endregion Diagrams
			};

			// The hand groups built here are new instances apart from the static
			// PreflopRangeGroups, so editing a config's ActionProfitRanges leaves the static list
			// unchanged.
			return result;
		}
	}
}
