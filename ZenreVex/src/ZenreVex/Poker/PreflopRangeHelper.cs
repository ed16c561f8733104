/*
 * Represents a preflop range as a 169-element bool array indexed by cell number, built from
 * comma-separated cell abbreviations that PreflopDiagramHelper turns into indexes; it also
 * compares ranges, lists pair cells, and expands one cell into concrete two-card strings.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.DataView;

namespace ZenreVex.Poker
{
	public class PreflopRangeHelper{

		public static List<char> Suits = new List<char>() { 's', 'c', 'h', 'd' };

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsRangeContainsCell(bool[] preflopRange, int cellNmb)
		{
			return preflopRange[cellNmb];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool[] ParsePreflopRange(string rangeString)
		{
			// Cells not named in the string stay false.
			bool[] result = new bool[169];
			string[] cells = rangeString.Split(',');
			for (int i = 0; i < cells.Length; i++)
			{
				string cell = cells[i];
				// Skips blank pieces, so "AA,,KK," still sets just two cells.
				if (string.IsNullOrWhiteSpace(cell)) continue;
				result[PreflopDiagramHelper.GetCellNmbFromAJs(cell)] = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool AreRangesEqual(bool[] preflopRange1, bool[] preflopRange2)
		{
			
			// Two null ranges count as equal; exactly one null makes them different.
			if (preflopRange1 != null || preflopRange2 != null)
			{
				if (preflopRange1 == null || preflopRange2 == null)
				{
					return false;
				}
				for (int i = 0; i < 169; i++)
				{
					if (preflopRange1[i] != preflopRange2[i])
					{
						return false;
					}
				}
			}

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<int> EnumeratePairCellNumbers()
		{
			for (int i = 0; i < 13; i++)
			{
				for (int j = 0; j < 13; j++)
				{
					// Diagonal cells i*13+i: 0, 14, 28, ..., 168, thirteen numbers in all.
					if (i == j) yield return i * 13 + j;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<string> GetPossibleStartingHands(int cellNmb)
		{
			string abbr = PreflopDiagramHelper.ToPreflopCellAbbr(cellNmb);

			var suit1 = abbr[0];
			var suit2 = abbr[1];

			// Three characters ending in 's' give 4 combos, one per shared suit; equal first and
			// second characters give 6 from unordered pairs of distinct suits; otherwise the
			// result is the 12 ordered pairs of different suits.
			if (abbr.Length == 3 && abbr[2] == 's')
			{
				//return possible starting pairs for suited hands
				foreach (var s in Suits)
				{
					yield return new string(new char[] { suit1, s, suit2, s });
				}
			}
			else
			{
				if (suit1 == suit2)
				{
					for (int i = 0; i < 4; i++)
					{
						for (int j = i + 1; j < 4; j++)
						{
							yield return new string(new char[] { suit1, Suits[i], suit2, Suits[j] });
						}
					}
				}
				else
				{
					foreach (var f in Suits)
					{
						foreach (var s in Suits)
						{
							if (f == s) continue;
							yield return new string(new char[] { suit1, f, suit2, s });
						}
					}
				}

			}
		}
	}
}
