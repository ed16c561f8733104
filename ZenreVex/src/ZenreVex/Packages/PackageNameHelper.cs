/*
 * Builds and edits stat names of the form "Name [p1; p2]", where the bracketed part holds
 * parameters separated by semicolons. GetParameters and RemoveParameters split a name into its
 * parameter list and its bare name. The Set and Add methods change the list, and ReplaceParameters
 * joins both halves back through SetParameters, which sorts with StatParameterPriorityComparer.
 * Only the first bracket pair is read or removed, and the suffix helpers insert text before " ["
 * so that it stays in the bare name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using NCalc;

namespace ZenreVex.Packages
{
	public class PackageNameHelper
	{
		private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		#region SetParams functions

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SetPositions(Positions playerPositions, string statName)
		{
			List<string> parameters = GetParameters(statName);
			// Any old position parameter is dropped so that the name keeps only the new one. Its
			// place at index 0 does not last, because SetParameters re-sorts the list and puts
			// positions last.
			parameters.Remove(IsPositionParameter);

			parameters.Insert(0, playerPositions.ToStringRepresentation());

			return ReplaceParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SetPositionsVsPositions(Positions playerPositions, Positions villainPositions, string statName)
		{
			// All positions on both sides has no written form and throws. All positions on one
			// side falls back to the one-sided form, so CO against all positions gives the same
			// name as SetPositions(CO).
			if (playerPositions == AllPositions && villainPositions == AllPositions)
			{
				throw new InvalidOperationException("Can't build stat name for all vs all positions");
			}
			if (villainPositions == AllPositions)
			{
				return SetPositions(playerPositions, statName);
			}
			if (playerPositions == AllPositions)
			{
				return SetVsPositions(villainPositions, statName);
			}

			List<string> parameters = GetParameters(statName);
			parameters.Remove(x => IsPositionParameter(x));

			parameters.Insert(0, $"{playerPositions.ToStringRepresentation()} vs {villainPositions.ToStringRepresentation()}");

			return ReplaceParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SetVsPositions(Positions villainPositions, string statName)
		{
			List<string> parameters = GetParameters(statName);
			parameters.Remove(IsPositionParameter);

			parameters.Insert(0, $"vs {villainPositions.ToStringRepresentation()}");

			return ReplaceParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SetBetSizingInBB(double left, double right, string statName)
		{
			List<string> parameters = GetParameters(statName);
			parameters.Remove(x => IsBetSizingParameter(x));

			// For left 2 and right 5 the parameter is "2-5bb", and an infinite right gives "2bb+".
			// The numbers are formatted in the current culture.
			string parameter = $"{left}";
			if (double.IsPositiveInfinity(right))
				parameter += "bb+";
			else
				parameter += $"-{right}bb";
			parameters.Add(parameter);

			return ReplaceParameters(statName, parameters);
		}

		#endregion

		#region Checkers

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ContainsParameters(string statName)
		{
			return statName.Contains('[');
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ContainsPosition(string statName)
		{
			List<string> parameters = GetParameters(statName);
			return parameters.Any(x => IsPositionParameter(x));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsPositionParameter(string parameter)
		{
			// This is a substring match, so any parameter that contains an enum name, such as "CO
			// vs BTN" or "vs UTG", counts as a position.
			return EnumHelper.GetValues<Positions>().Any(x => parameter.Contains(x.ToString()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsBetSizingParameter(string parameter)
		{
			// The match is case-sensitive, so the uppercase BB position is not taken for a bet
			// size.
			return parameter.Contains("bb");
		}

		#endregion

		#region Remove and Replace functions

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetParameters(string statName)
		{
			// Each parameter is trimmed. When GetParametersString yields null, the result is an
			// empty list.
			return GetParametersString(statName)?.Split(';').ToList(x => x.Trim()) ?? new List<string>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetParametersString(string statName)
		{
			return statName.BetweenFirstAndNext("[", "]", 0)?.Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string RemoveParameters(string statName)
		{
			if (!ContainsParameters(statName))
				return statName;

			int parStart = statName.IndexOf('[');
			int parEnd = statName.IndexOf(']');

			// Cuts from the first '[' through the first ']', brackets included, so "VPIP [IP; CO]"
			// becomes "VPIP".
			return statName.Remove(parStart, parEnd - parStart + 1).Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SetParameters(string statName, IEnumerable<string> parameters)
		{
			List<string> parametersList = parameters.ToList();

			// An empty list returns the name with no brackets at all.
			if (!parametersList.Any())
				return statName;

			// The comparer throws for any parameter it compares that is not a position, not a bet
			// size and not in its priority list. "VPIP" with CO and IP comes out as "VPIP [IP;
			// CO]".
			parametersList.Sort(new StatParameterPriorityComparer());

			StringBuilder sb = new StringBuilder();

			sb.Append(statName + " [");
			sb.Append(parametersList.AggregateToStr("; ").Trim());
			sb.Append("]");

			return sb.ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ReplaceParameters(string statName, IEnumerable<string> parameters)
		{
			return SetParameters(RemoveParameters(statName), parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ReplaceParameters(string statName, string parameters)
		{
			// Unlike the list overload, this one does not sort and writes brackets even when
			// parameters is empty.
			return RemoveParameters(statName).Trim() + " [" + parameters + "]";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddParameter(string statName, string parameter)
		{
			List<string> parameters = GetParameters(statName);
			// Duplicates are kept here; RemoveDuplicatePars removes them.
			parameters.Add(parameter);
			statName = RemoveParameters(statName);
			return SetParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddSuffix(string statName, string suffix)
		{
			if (statName == null)
				return suffix;

			int index = statName.IndexOf(" [", StringComparison.Ordinal);
			if (index == -1)
				return statName + suffix;
			// Inserting before " [" keeps the suffix in the bare name, so "3Bet [IP]" with "Call"
			// gives "3BetCall [IP]".
			return statName.Insert(index, suffix);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddAction(string statName, ActionTypes action)
		{
			var actionNames =
				EnumHelper.GetValues<ActionTypes>()
					.Select(x => x.ToString())
					.Union(new List<string>() { "Limp", "Donk", "CBet" });

			// When the bare name already ends with an ActionTypes name or with Limp, Donk or CBet,
			// a hyphen joins the new action, as in "CBet-" followed by the action. A null name
			// returns just the action's name.
			if (actionNames.Any(x => statName != null && RemoveParameters(statName).Trim().EndsWith(x.ToString())))
				return AddSuffix(statName, "-" + action.ToString());

			return AddSuffix(statName, action.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddStreet(string statName)
		{
			// A name that already ends in ':' or '|' only gets a space. Otherwise the first street
			// is opened with ": " and each later one with " | ", so "3Bet" becomes "3Bet: " and
			// "3Bet: Flop" becomes "3Bet: Flop | ".
			if (RemoveParameters(statName).Trim().EndsWith("|") || RemoveParameters(statName).Trim().EndsWith(":"))
				return AddSuffix(statName, " ");
			return AddSuffix(statName, statName.Contains(":") ? " | " : ": ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string RemoveDuplicatePars(string statName)
		{
			List<string> parameters = GetParameters(statName);

			parameters = parameters.Distinct().ToList();

			return ReplaceParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string SortParameters(string statName)
		{
			if (string.IsNullOrEmpty(statName))
				throw new ArgumentException("Value cannot be null or empty.", nameof(statName));

			// ReplaceParameters sorts again in SetParameters, so the final order is that
			// comparer's ascending one.
			List<string> parameters = GetParameters(statName)?
									.OrderByDescending(x => x, new StatParameterPriorityComparer())
									.ToList();

			if (parameters == null || parameters.Count <= 0)
				return statName;

			return ReplaceParameters(statName, parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddSpaceAfter(string str, string statName)
		{
			// The second Replace collapses the doubled space left where a space already followed
			// str. With str ":", both "3Bet:Flop" and "3Bet: Flop" give "3Bet: Flop".
			return statName.Replace(str, str + " ").Replace("  ", " ");
		}

		#endregion
	}
}
