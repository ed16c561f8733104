/*
 * Decides whether a stats table holds a preflop chart. It tries every text cell as a starting
 * point and measures the unbroken run of text cells in the range GetCellsRange returns from there.
 * The first start cell whose run is large enough ends the search with true. An empty table, or one
 * with no text cells, gives false.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class PreflopChartsDetectionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DetectPreflopChart(StatsTable statsTable)
        {
            foreach (StatsTableCell cell in statsTable.Cells)
            {
                if (cell.Content is TextCellContent)
                {
                    int squaresCount = 0;
                    int symbolsCount = 0;
                    foreach (StatsTableCell cellOnLine in statsTable.GetCellsRange(cell.Column, cell.Row, 5, 5))
                    {
                        string text = null;
                        if (cellOnLine.Content is TextCellContent cellContent)
                        {
                            text = cellContent.Text;
                        }

                        // A blank or non-text cell ends the run, so only a contiguous stretch of
                        // filled cells counts.
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            break;
                        }

                        if (cellOnLine.DisplayOptions != null && cellOnLine.DisplayOptions.IsIgnored)
                        {
                            break;
                        }

                        ++squaresCount;
                        // A cell with no text content adds 0 characters.
                        symbolsCount += cellOnLine.TextContent?.Text?.Length ?? 0;
                    }

                    // Either measure is enough on its own. For example, 12 cells of 30 characters
                    // each is 12 cells, well under 30, but 360 characters, which passes the 300
                    // limit.
                    if (squaresCount >= 30 || symbolsCount > 300)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
