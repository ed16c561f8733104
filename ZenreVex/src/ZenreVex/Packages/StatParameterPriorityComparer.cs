/*
 * Orders stat parameters for PackageNameHelper. Parameters that are neither positions nor bet
 * sizes come first, in the order of a fixed list, followed by bet sizes and then positions. Bet
 * sizes and positions are each ordered ordinally among themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace ZenreVex.Packages
{
	public class StatParameterPriorityComparer : IComparer<string>
	{
		/// <summary>
		/// A parameter's index in this list is its rank. Matching is exact and case-sensitive, and
		/// any parameter not found here makes Compare throw.
		/// </summary>
		private static List<string> priorities = new List<string>()
		{
			"IP",
			"OOP",
			"HU",
			"Multipot",
			"vs Hero",
			"Deep Stacks",
			"In the middle",
			"3 players left",
			"2 players left",
			"3 players",
			"4+ players",
			"BSS",
			"MSS"
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(string x, string y)
		{
			if (x == y)
				return 0;

			// Positions are tested before bet sizes, so a parameter that is both ranks as a
			// position.
			if (PackageNameHelper.IsPositionParameter(x))
				return PackageNameHelper.IsPositionParameter(y) ? string.CompareOrdinal(x, y) : 1;
			if (PackageNameHelper.IsPositionParameter(y))
				return -1;

			if (PackageNameHelper.IsBetSizingParameter(x))
				return PackageNameHelper.IsBetSizingParameter(y) ? string.CompareOrdinal(x, y) : 1;
			if (PackageNameHelper.IsBetSizingParameter(y))
				return -1;

			int xIndex = priorities.IndexOf(x);
			if (xIndex == -1)
				throw new InvalidOperationException($"Undefined priority for parameter \"{x}\"");

			int yIndex = priorities.IndexOf(y);
			if (yIndex == -1)
				throw new InvalidOperationException($"Undefined priority for parameter \"{y}\"");

			return xIndex.CompareTo(yIndex);
		}
	}
}
