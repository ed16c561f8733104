namespace ZenreVex.Config
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	using global::Common;

	using ZenreVex.Common;
	using ZenreVex.Model;
	using ZenreVex.Properties;

	using global::Common.CompositeEvents;

	using Poker;

	using ProtoBuf;

	[Serializable]
	[ProtoContract]
	[ViewModel(typeof(ConfigPostflopDiagramViewModel))]
	[AutoView]
	[Config]
	public class ConfigPostflopDiagram : SingleFileObject<ConfigPostflopDiagram>, IHasDefault<ConfigPostflopDiagram>
	{
		private static ConfigPostflopDiagram instance;

		public static ConfigPostflopDiagram I => instance ?? (instance = new ConfigPostflopDiagram().Load());

		[ProtoMember(1)]
		public bool IsVertical;

		[ProtoMember(2)]
		public bool ShowPercents;

		[ProtoMember(3)]
		public bool ShowHandsCount;

		[ProtoMember(4)]
		public bool ShowWeakHandsPercent;

		[ProtoMember(5)]
		public bool IndicatorsHasEqualSizes;

		[ProtoMember(6)]
		public bool DivideValuesByWtsd;

		[ProtoMember(7)]
		[AutoView(IsIngored = true)]
		public List<int> FlopGroups = new List<int>();

		[ProtoMember(8)]
		[AutoView(IsIngored = true)]
		public List<int> TurnGroups = new List<int>();

		[ProtoMember(9)]
		[AutoView(IsIngored = true)]
		public List<int> RiverGroups = new List<int>();

		[ProtoMember(10)]
		public double HandsCountFontSize;

		[ProtoMember(11)]
		public double WeakHandsPercentFontSize;

		[ProtoMember(12)]
		public bool ExcludeIfFacedRaiseOrBetInRangeResearch;

		[ProtoMember(13)]
		public bool ExcludeIfFacedRaiseOrBetInHudPopups;

		/// <summary>
		/// Static, so all instances share it and it is not part of the serialized data.
		/// </summary>
		public static Brush RestrictedDiagramTextForegound = Brushes.White;

		[ProtoMember(14)]
		public int MinHeightPerCellInHud;

		[ProtoMember(15)]
		public int MinHeightPerCellInPopup;

		public ConfigPostflopDiagram Default()
		{
			var flopGroupsFilterNames = new List<string>
			{
				"group flop overs kq, kj, qj",
				"group flop trash",
				"group flop ak, aq, aj",
				"group flop ahigh",
				"group flop gutshot",
				"group flop draw",
				"group flop pair + draw",
				"group flop low pp",
				"group flop lp",
				"group flop mp",
				"group flop tpwk",
				"group flop tpgk",
				"group flop overpair",
				"group flop set",
				"group flop 2pair+",
			};
			var turnGroupsFilterNames = new List<string>
			{
				"group turn overs kq, kj, qj",
				"group turn trash",
				"group turn overs ak, aq, aj",
				"group turn ahigh",
				"group turn gutshot",
				"group turn draw",
				"group turn draw + pair",
				"group turn lp",
				"group turn mp",
				"group turn tpwk",
				"group turn tpgk",
				"group turn overpair",
				"group turn set",
				"group turn 2pair+",
			};
			var riverGroupsFilterNames = new List<string>
			{
				"group river missed overs",
				"group river missed trash",
				"group river ahigh",
				"group river missed draw",
				"group river lp",
				"group river mp",
				"group river tpwk",
				"group river tptk",
				"group river overpair",
				"group river set",
				"group river 2pair+",
			};

			// Only the three group lists are filled; every other setting keeps its type default,
			// such as false flags and zero font sizes. ToList runs the lazy lookup here, once per
			// street.
			return new ConfigPostflopDiagram
			{
				FlopGroups = GetIdsByFiltersNames(flopGroupsFilterNames).ToList(),
				TurnGroups = GetIdsByFiltersNames(turnGroupsFilterNames).ToList(),
				RiverGroups = GetIdsByFiltersNames(riverGroupsFilterNames).ToList(),
			};
		}

		public List<int> GetPostflopGroups(Streets street)
		{
			// Returns the stored list itself, so changes a caller makes alter this config's
			// groups. Any street other than flop, turn or river throws ArgumentException.
			if (street == Streets.Flop)
				return FlopGroups;

			if (street == Streets.Turn)
				return TurnGroups;

			if (street == Streets.River)
				return RiverGroups;

			throw new ArgumentException("Getting postflop groups for non potstlop street");
		}

		public IEnumerable<int> GetAllActiveGroups()
		{
			return this.FlopGroups.Union(this.TurnGroups).Union(this.RiverGroups);
		}

		private static IEnumerable<int> GetIdsByFiltersNames(List<string> filtersNames)
		{
			var repo = Workflow.Get<Repository<FilterGroup>>();
			foreach (var filterName in filtersNames)
			{
				// Each name is compared with the filter's name in lowercase, so the lowercase
				// literals match whatever casing the filter uses. A group whose filter lookup
				// yields null never matches, and if several groups match, the first one wins.
				var filterGroup = repo.ListObjects.FirstOrDefault(x => x.FilterId.GetFilter()?.Name.ToLower() == filterName);
				if (filterGroup == null)
				{
					// A missing name is logged and skipped, so a default list can come out shorter
					// than its name list; for example, 15 flop names could yield 14 ids.
					LogSessions.Main.LogError(string.Format("FilterGroup with filter's name \"{0}\" not found", filterName));
					continue;
				}

				yield return filterGroup.Id;
			}
		}
	}
}
