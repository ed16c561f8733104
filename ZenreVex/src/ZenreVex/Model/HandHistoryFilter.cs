/*
 * Protobuf-serialized model types for poker hand filters: filter groups, stat ranges, per-street
 * filter options with action rows and street details, player type profiles, HUD profiles and note
 * containers. StreetFilterOptions.Overlaps first checks StreetDetails.Overlaps and then pairs
 * action rows through ActionRow.Overlaps, reporting whether a hit case is still needed.
 * FilterGroup loads its short id from a repository on first read and caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class FilterGroup : MultiEntity
	{
		[ProtoMember(1)]
		public int FilterId { get; set; }
		[ProtoMember(2)]
		public string Abbreviation { get; set; }
		[ProtoMember(3)]
		public string Color { get; set; }
		[ProtoMember(4)]
		public bool IsWeak { get; set; }

		/// <summary>
		/// Zero marks "not loaded yet", so a repository result of 0 is requested again on every
		/// read.
		/// </summary>
		private ushort _shortId;
		public ushort ShortId =>
			_shortId != 0 ? _shortId : (_shortId = Workflow.Get<FilterGroupsIdRepository>().GetShort(Id));
	}

	[ProtoContract]
	public class FilterStatRange
	{
		[ProtoMember(1)]
		public int FilterId;
		[ProtoMember(2)]
		public Range Range;
		[ProtoMember(3)]
		public int MinOpportuniesCount;

		public string GetDescription()
		{
			// Returns null when the id resolves to no filter.
			var filter = FilterId.GetFilter();
			return filter == null ? null : $"{Range.GetDescription(filter.Name, 2)} (min opps = {MinOpportuniesCount})";
		}
	}

	[ProtoContract]
	public partial class StreetFilterOptions
	{
		[ProtoMember(1)]
		public Streets Street;
		[ProtoMember(2)]
		public StreetDetails StreetDetails;
		[ProtoMember(3)]
		public List<ActionRow> ActionRows;
		
		public bool Alternative(StreetFilterOptions other) => this.EqualsByProto(other);
		public ActionRow FirstActionRow => ActionRows.FirstOrDefault();
		/// <summary>
		/// Rows with no actions do not count, so a list of only empty rows still has no action.
		/// </summary>
		public bool HasAction() => ActionRows.FirstOrDefault(list => list.Actions.Count > 0) != null;
		public bool IsDefault() => (StreetDetails == null || StreetDetails.IsDefault()) && !HasAction();

		public IEnumerable<string> GetActionsHashes() => ActionRows.Select(x => x.GetActionsHash());

		public bool IsFirstAction(ActionInFilter action, Func<ActionInFilter, bool> filterFunc)
		{
			var actionRow = GetActionRow(action);
			// An action found in no row gives a null result, which makes this false.
			return actionRow?.Actions.FirstOrDefault(filterFunc) == action;
		}

		private ActionRow GetActionRow(ActionInFilter a) => ActionRows.FirstOrDefault(x => x.Actions.Contains(a));

		public void AddActionRow(params ActionInFilter[] actions)
		{
			ActionRows.Add(new ActionRow(actions));
		}

		public void RemoveActionRows(Func<ActionRow, bool> predicate)
		{
			ActionRows.RemoveAll(x => predicate(x));
		}

		public ActionRow CreateActionRow()
		{
			var actionRow = new ActionRow();
			ActionRows.Add(actionRow);
			return actionRow;
		}

		public StreetDetails GetOrCreateStreetDetails()
		{
			return StreetDetails ?? (StreetDetails = new StreetDetails());
		}

		/// <summary>
		/// Throws for different streets. Callers read requiresHitCase after any return; it is false
		/// when the details do not overlap.
		/// </summary>
		public bool Overlaps(StreetFilterOptions other, out bool requiresHitCase)
		{
			if (Street != other.Street)
				throw new InvalidOperationException("Can't check overlapping for different streets");

			requiresHitCase = false;

			// A null StreetDetails on this side skips the detail check entirely.
			if (StreetDetails != null && !StreetDetails.Overlaps(other.StreetDetails))
				return false;

			requiresHitCase = true;

			// Every row of other must be matched by some row of this; an empty other therefore
			// fails when this has rows.
			if (ActionRows.Count > 0 && other.ActionRows.Count == 0)
				return false;

			// Despite the names, actionRow comes from other and otherActionRow from this.
			foreach (var actionRow in other.ActionRows)
			{
				bool wasOverlapFound = false;
				foreach (var otherActionRow in ActionRows)
				{
					if (!otherActionRow.Overlaps(actionRow, out var hitCount))
						continue;

					wasOverlapFound = true;
					// Example: this row has 2 actions and hitCount is 1 while other's row has 3,
					// so 2 + 1 >= 3 clears requiresHitCase. Once cleared, it stays false for the
					// later rows.
					if (otherActionRow.Actions.Count + hitCount >= actionRow.Actions.Count)
						requiresHitCase = false;
					break;
				}
				if (!wasOverlapFound)
					return false;
			}

			return true;
		}
	}

	[Serializable]
	[ProtoContract]
	public partial class StreetDetails : IEquatable<StreetDetails>
	{
		[ProtoMember(1)]
		public Range InitialPlayersCountRange;
		[ProtoMember(2)]
		public Range InitialPotRange;

		/// <summary>
		/// The 2.000001 bound lets a lower limit of slightly more than 2 still count as the full
		/// 2-to-10 players span.
		/// </summary>
		public bool IsDefault() => InitialPlayersCountRange.Left <= 2.000001 &&
		                           InitialPlayersCountRange.Right >= 10 && InitialPotRange.IsZeroToInf;

		public string GetDescription()
		{
			// Appending to a null string yields just the appended text. The result is null when
			// both ranges are at their full spans.
			string desc = null;

			if (!InitialPlayersCountRange.IsFrom2To10)
				desc += InitialPlayersCountRange.GetDescription(Properties.Poker.Players, 2) + "\n";

			if (!InitialPotRange.IsZeroToInf)
				desc += InitialPotRange.GetDescription(Properties.Poker.Pot, 2) + "\n";

			return desc?.CutLastChar();
		}

		public bool Overlaps(StreetDetails other)
		{
			// Default details overlap anything, even a null other. Non-default details never
			// overlap null.
			if (IsDefault())
				return true;

			if (other == null)
				return false;

			// Both the players range and the pot range must overlap.
			if (InitialPlayersCountRange.Overlaps(other.InitialPlayersCountRange, 0d))
				return InitialPotRange.Overlaps(other.InitialPotRange, 0d);

			return false;
		}

		public bool Equals(StreetDetails other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			if (!Equals(InitialPlayersCountRange, other.InitialPlayersCountRange)) return false;
			return Equals(InitialPotRange, other.InitialPotRange);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((StreetDetails) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Null ranges contribute 0; the 397 multiplier mixes the two hashes so swapped
				// ranges hash differently.
				return ((InitialPlayersCountRange != null ? InitialPlayersCountRange.GetHashCode() : 0) * 397) ^
				       (InitialPotRange != null ? InitialPotRange.GetHashCode() : 0);
			}
		}
	}

	public class NoteGroup
	{
		public string Title;
		public Guid Id;
	}

	[ProtoContract]
	public class PlayerTypeProfile : MultiEntity
	{
		[ProtoMember(1)]
		public bool IsFish;
		[ProtoMember(2)]
		public bool IsReg;
		[ProtoMember(3)]
		public List<FilterRange> FilterRanges;
		[ProtoMember(4)]
		public Range VpipRange;
		[ProtoMember(5)]
		public Range PfrRange;
		[ProtoMember(6)]
		public Range HandsRange;
	}

	[ProtoContract]
	public class FilterRange
	{
		[ProtoMember(1)]
		public int FilterId;
		[ProtoMember(2)]
		public Range Range;
		/// <summary>
		/// IsRequired makes protobuf-net write MinOpps even when it is 0.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public int MinOpps;
	}

	[ProtoContract]
	public partial class HudProfile : MultiEntity, IHasPopup
	{
		[ProtoMember(1)]
		public Popup Popup { get; set; }
	}

	[ProtoContract]
	public class NotesContainer : ProtoObject
	{
		/// <summary>
		/// Builds a new NoteGroup on each access, so changes to the returned object do not reach
		/// this container.
		/// </summary>
		public NoteGroup NoteGroup => new NoteGroup {Id = Id, Title = NoteGroupTitle};

		[ProtoMember(1)]
		public string NoteGroupTitle;
		[ProtoMember(2)]
		public Guid Id;
	}
}
