/*
 * Turns preflop diagram cells into export text for solver tools. The two cell-based exports build
 * a PreflopRangeHandsCountInfo from each cell's hand count and index. They pick a
 * CrevSolverExporter for CardrunnersEV or a StandartSolverExporter otherwise, and pass both to the
 * core overload, which runs the weighter and then the exporter. ExportNumbers writes raw counts
 * instead, and color weighting draws its bands from ConfigPreflopDiagram, cut to five for
 * CardrunnersEV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView.Services
{
    public class PreflopDiagramExportHelper
    {
        public static StringBuilder ExportOneColorOneWeight(PreflopRangeHandsCountInfo range, IPreflopRangeWeighter weighter, ISolverExporter exporter)
        {
            if (range == null)
                throw new ArgumentNullException(nameof(range));
            if (exporter == null)
                throw new ArgumentNullException(nameof(exporter));

            return exporter.Export(weighter.WeightPreflopCells(range));
        }

        /// <summary>
        /// Weights cells by the configured raise or call color bands, sorted by Right descending;
        /// cells without hands are dropped before weighting.
        /// </summary>
        public static StringBuilder ExportOneColorOneWeight(List<PreflopDiagramCellRenderData> cells, bool isRaise, ExportPreflopRangeFormats format)
        {
            var colorRanges = isRaise ? ConfigPreflopDiagram.I.RaiseColorRanges.ToList(x => x.Range) : ConfigPreflopDiagram.I.CallColorRanges.ToList(x => x.Range);
            colorRanges.SortBy(x => -x.Right);

            // With more than five bands for CardrunnersEV, only bands whose color appears on some
            // cell are kept, then collapsed to five if still too many. The result is re-sorted
            // because the short filtered list keeps configuration order.
            if (format == ExportPreflopRangeFormats.CardrunnersEV && colorRanges.Count > 5)
            {
                var colorRangesToFilter = isRaise ? ConfigPreflopDiagram.I.RaiseColorRanges : ConfigPreflopDiagram.I.CallColorRanges;
                var filtered = colorRangesToFilter.Where(x => cells.Any(cell => (isRaise ? cell.RaiseColor : cell.CallColor) == x.Color)).ToList();
                colorRanges = filtered.Count > 5 ?
                    MakeCrevColorRanges(5, filtered.ToList(x => x.Range)) :
                    filtered.ToList(x => x.Range);

                colorRanges.SortBy(x => -x.Right);
            }

            ISolverExporter exporter = format == ExportPreflopRangeFormats.CardrunnersEV ? new CrevSolverExporter() : new StandartSolverExporter();
            return
                ExportOneColorOneWeight(
                    new PreflopRangeHandsCountInfo(cells.Select(x => new PreflopCellHandsCountInfo(x.BaseFilterHandsCount, x.CellNmb)).Where(x => x.HasHands).ToList()),
                    new PreflopRangeWeighter(colorRanges), exporter);
        }

        /// <summary>
        /// PreflopRangePreciseWeighter weights each cell on its own rather than by color band;
        /// cells with a zero count are skipped.
        /// </summary>
        public static StringBuilder ExportOneCellOneWeight(List<PreflopDiagramCellRenderData> cells, ExportPreflopRangeFormats format)
        {
            ISolverExporter exporter = format == ExportPreflopRangeFormats.CardrunnersEV ? new CrevSolverExporter() : new StandartSolverExporter();
            return
                ExportOneColorOneWeight(
                    new PreflopRangeHandsCountInfo(cells.Where(x => x.BaseFilterHandsCount > 0).Select(x => new PreflopCellHandsCountInfo(x.BaseFilterHandsCount, x.CellNmb)).ToList()), 
                    new PreflopRangePreciseWeighter(), exporter);
        }

        public static StringBuilder ExportNumbers(List<PreflopDiagramCellRenderData> cells)
        {
            var res = new StringBuilder();
            // One slot per cell index 0 to 168: absent cells stay 0, a repeated index keeps the
            // last count, and an index outside that range throws IndexOutOfRangeException. Output
            // is 169 space-separated numbers with no trailing space.
            var array = new int[169];
            foreach (var cell in cells)
            {
                array[cell.CellNmb] = cell.BaseFilterHandsCount;
            }

            for (int i = 0; i < 169; i++)
            {
                res.Append(array[i]);
                if (i != 168)
                    res.Append(" ");
            }

            return res;
        }

        /// <summary>
        /// Keeps the amount-1 bands with the highest Right and adds new Range(0, Left of the last
        /// kept band) in place of the rest. Example, amount 5 with bands 80-100, 60-80, 40-60,
        /// 20-40, 10-20, 0-10: the first four stay and 0-20 is added. The input is copied, so the
        /// caller's list is not reordered.
        /// </summary>
        private static List<Range> MakeCrevColorRanges(int amount, List<Range> ranges)
        {
            ranges = ranges.ToList();
            ranges.SortBy(x => -x.Right);
            if (ranges.Count <= amount)
                return ranges;

            var rng = ranges.GetRange(0, amount - 1);
            rng.Add(new Range(0, rng.Last().Left));
            return rng;
        }
    }
}
