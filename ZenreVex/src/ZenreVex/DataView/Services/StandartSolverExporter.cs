/*
 * Turns weighted cells into one comma-separated string. Each cell's possible hands are wrapped in
 * tags holding its weight as a percentage. Cells whose percentage is almost zero are dropped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Common;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    ///     Export in solver format - [100.00]55[/100.00], [50.00]66[/50.00], etc.
    /// </summary>
    public class StandartSolverExporter : ISolverExporter
    {
        public string ToString(WeightedPreflopCell cell)
        {
            var weight = GetWeight(cell);
            // A null result tells AppendCellWeight to leave this cell out of the export.
            if (weight.IsAlmostZero(1e-05))
                return null;

            // Invariant culture keeps the decimal point a dot whatever the machine's locale, so
            // weight 0.5 prints as 50.00.
            var weightStr = weight.ToString("0.00", CultureInfo.InvariantCulture);
            return $"[{weightStr}]{cell.Cell.PossibleHands.AggregateToStr(", ")}[/{weightStr}]";
        }

        public virtual void AppendCellWeight(string cellWeightString, StringBuilder sb)
        {
            if (cellWeightString != null)
            {
                // The separator is added only when the builder already holds text, so none comes
                // before the first entry.
                if (sb.Length > 0)
                    sb.Append(", ");

                sb.Append(cellWeightString);
            }
        }

        public virtual double GetWeight(WeightedPreflopCell cell)
        {
            // The fraction becomes a percentage before rounding, so the zero check in ToString
            // sees the rounded value.
            return (cell.Weight * 100).Rounded(2);
        }

        public virtual StringBuilder Export(IEnumerable<WeightedPreflopCell> cells)
        {
            var result = new StringBuilder();
            foreach (var cell in cells)
                AppendCellWeight(ToString(cell), result);

            return result;
        }
    }
}
