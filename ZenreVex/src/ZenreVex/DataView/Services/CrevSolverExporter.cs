/*
 * Exports weighted preflop cells as text groups. Cells are grouped by their weight in whole
 * percent, and each group becomes "[w]hands[/w]", listing every possible hand of its cells. The
 * groups are joined by commas.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView.Services
{
	public class CrevSolverExporter : ISolverExporter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetWeight(WeightedPreflopCell cell)
		{
			// A weight of 0.333 becomes 33.3, which is rounded to 33.
			return (int)(cell.Weight * 100d).Rounded(0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StringBuilder Export(IEnumerable<WeightedPreflopCell> cells)
		{
			var dictionary = new Dictionary<int, List<WeightedPreflopCell>>();

			foreach (var cell in cells)
				dictionary.AddOrAddToList(GetWeight(cell), cell);

			var sb = new StringBuilder();

			// Groups come out in dictionary enumeration order, not sorted by weight.
			foreach (var pair in dictionary)
			{
				if (sb.Length > 0)
					sb.Append(", ");

				sb.Append
				(
					string.Format
					(
						//[30]76s, 87s, 98s, AKo, AQo, KQo[/30]
						"[{0}]{1}[/{2}]",
						pair.Key,
						pair.Value.AggregateToStr(x => x.Cell.PossibleHands.AggregateToStr(", "), ", "),
						pair.Key
					)
				);
			}

			return sb;
		}
	}
}
