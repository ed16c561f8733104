/*
 * Carries the settings chosen in the mass clone dialog and builds the name of each cloned filter
 * from them. Two modes exist. In custom filter mode the name gets the prefix, the substring
 * replacement and the suffix. In parameter mode the name gets a text for each restriction that
 * differs from the constructor's wide-open defaults.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
	public class MassCloneDialogResult
	{
		/// <summary>
		/// Every position flag together; a position set equal to this, or to None, restricts
		/// nothing and adds nothing to the name.
		/// </summary>
		private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		public bool CloneByParameters;
		public Positions PlayerPosition;
		public Positions VillainPosition;
		public Range EffStackOnFirstActionRange;
		public bool IsEffStackAmongVpiped;
		public Range PlayersCount;
		public bool IsStacksizeInBB;
		public bool ApplyDisplayConditions;

		public bool CloneByCustomFilter;
		public Filter CustomFilter;

		public string Suffix;
		public string Prefix;
		public string SubstringToReplace;
		public string ReplaceStringValue;
		public bool OverwriteExistingFiltersWithSameName;

		/// <summary>
		/// What the mass clone dialog first offers: a clone by parameters that limits nothing yet (any positions, any
		/// effective stack, any number of players), which the dialog then narrows.
		/// </summary>
		public MassCloneDialogResult()
		{
			CloneByParameters = true;
			EffStackOnFirstActionRange = Range.ZeroToInf;
			PlayersCount = new Range(2, 10);
		}

		public bool AddPrefix => !string.IsNullOrWhiteSpace(Prefix);
		public bool AddSuffix => !string.IsNullOrWhiteSpace(Suffix);
		/// <summary>
		/// A replacement needs both strings; a blank replacement value turns the whole rule off.
		/// </summary>
		public bool ReplaceString => !string.IsNullOrWhiteSpace(SubstringToReplace) && !string.IsNullOrWhiteSpace(ReplaceStringValue);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetNewFilterName(string name)
		{
			// Custom filter mode is checked first, so it wins when both mode flags are true.
			if (CloneByCustomFilter)
			{
				if (AddPrefix || AddSuffix || ReplaceString)
				{
					// A null interpolated part prints as empty, and Replace changes every
					// occurrence: with Prefix "My ", name "Steal", "Steal" replaced by "Iso" and
					// Suffix " v2", the result is "My Iso v2".
					return $"{(AddPrefix ? Prefix : null)}{(ReplaceString ?  name.Replace(SubstringToReplace, ReplaceStringValue) :  name)}{(AddSuffix ? Suffix : null)}";
				}
				else
				{
					// No naming rule would make every clone share the source name; the view
					// model's validation reports the same condition to the user.
					throw new System.InvalidOperationException($"Trying to get NewNameFunc when {nameof(MassCloneDialogViewModel)} has validation errors");
				}
			}
			else if (CloneByParameters)
			{
				// Parts are added in a fixed order: player position, " vs " villain position, the
				// stack range with a "bb" or "M" unit, then the player count.
				var result = name;

				if (PlayerPosition != Positions.None && PlayerPosition != AllPositions)
				{
					result += " " + PlayerPosition.ToStringRepresentation();
				}

				if (VillainPosition != Positions.None && VillainPosition != AllPositions)
				{
					result += " vs " + VillainPosition.ToStringRepresentation();
				}

				// The stack and player count parts appear only when their ranges do not report the
				// defaults the constructor sets.
				if(!EffStackOnFirstActionRange.IsZeroToInf)
				{
					result += ", stack " + EffStackOnFirstActionRange.ToStringRounded() + (IsStacksizeInBB ? "bb" : "M");
				}

				if (!PlayersCount.IsFrom2To10)
				{
					result += ", players " + PlayersCount.ToStringRounded();
				}

				return result;
			}
			else
			{
				throw new System.InvalidOperationException($"Mass clone dialog result both {nameof(CloneByParameters)} and {nameof(CloneByCustomFilter)} are false");
			}
		}
	}
}
