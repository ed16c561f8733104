/*
 * Turns an ordered list of per-hand results into data for a winnings graph. It produces cumulative
 * amounts for four series, downsampled when there are many hands, together with summary figures:
 * time played, hands per hour, average table count and win rate per 100 big blinds. GetStep and
 * GetSmallStep choose round axis spacings. These spacings pad the amount range and also lay out
 * the grid lines built by GetHandsGridLines and GetAmountGridLines. Amounts are flipped and
 * normalized so the largest padded amount sits at offset 0. Any exception is logged, and the
 * caller then gets empty graph data and an empty summary.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    public class WinGraphHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphViewData GetWinGraphViewData(
            List<ReportHandData> handGraphDatas, WinGraphOptions options, out WinGraphSummary summary,
            int maxPointsCount = 1000)
        {
            try
            {
                var handsCount = handGraphDatas.Count;

                // This is the bucket size used for downsampling. For example, 5000 hands with
                // maxPointsCount 1000 gives a step of 5.
                int step = handsCount / maxPointsCount;

                var winGraphVectorPoints = new List<WinGraphVector>();

                WinGraphVector winGraphVectorSum = new WinGraphVector();
                WinGraphVector sum = new WinGraphVector();

                double amountMin = 0;
                double amountMax = 0;

                summary = new WinGraphSummary()
                {
                    HandsCount = handsCount,
                    AmountUnits = options.AmountUnits
                };

                // With no hands, the summary keeps only the hand count of 0 and the units, and an
                // empty view is returned.
                if (handsCount == 0)
                    return new WinGraphViewData();

                Dictionary<int, TableActivities> tableActivities = new Dictionary<int, TableActivities>();

                for (int i = 0; i < handGraphDatas.Count; i++)
                {
                    var handGraphData = handGraphDatas[i];
                    // The hand is turned into a vector through the + operator with an empty
                    // vector, so it can be summed like the running totals.
                    var vector = new WinGraphVector() + handGraphData;

                    sum += vector;

                    // amountMin and amountMax start at 0, so the tracked range always includes
                    // zero. They widen to the lowest and highest values that MinAmount and
                    // MaxAmount report for the running total at any hand.
                    var minAmount = sum.MinAmount(options);
                    var maxAmount = sum.MaxAmount(options);

                    if (maxAmount > amountMax)
                        amountMax = maxAmount;

                    if (minAmount < amountMin)
                        amountMin = minAmount;

                    // Downsampling only starts above twice maxPointsCount, which keeps step at 2
                    // or more. At 2000 hands or fewer, each hand becomes its own point.
                    if (handsCount > maxPointsCount * 2)
                    {
                        winGraphVectorSum += vector;

                        // Hands collect into winGraphVectorSum until a flush. With step 5, the
                        // first bucket holds hands 0 to 5 (six hands) and later buckets hold five
                        // each. The last hand always flushes whatever remains.
                        if ((i != 0 && i % step == 0) || i == handGraphDatas.Count - 1)
                        {
                            winGraphVectorPoints.Add(winGraphVectorSum);
                            winGraphVectorSum = new WinGraphVector();
                        }
                    }
                    else
                        winGraphVectorPoints.Add(vector);

                    TableActivities tableActivity;
                    // TableActivities is a class, so the instance from TryGetValue is the one
                    // stored in the dictionary, and changes to it persist. A table's first hand
                    // adds no active time. After that, each gap at the same table counts only if
                    // it is below MaxHandInterval.
                    if (tableActivities.TryGetValue(handGraphData.TableNameMask, out tableActivity))
                    {
                        TimeSpan diff = handGraphData.Date - tableActivity.LastHandDateTime;
                        if (diff < HandsFlowHelper.MaxHandInterval)
                            tableActivity.ActiveTime += diff;
                        tableActivity.LastHandDateTime = handGraphData.Date;
                    }
                    else
                        tableActivities.Add(handGraphData.TableNameMask, new TableActivities()
                        {
                            LastHandDateTime = handGraphData.Date
                        });

                    // Total time played adds the gaps between consecutive hands in list order.
                    // Gaps at MaxHandInterval or longer are treated as breaks and skipped.
                    if (i > 0)
                    {
                        TimeSpan timeInterval = handGraphData.Date - handGraphDatas[i - 1].Date;
                        if (timeInterval < HandsFlowHelper.MaxHandInterval)
                            summary.TimePlayed += timeInterval;
                    }
                }

                // The start and end dates come from the first and last list entries, so they
                // follow the list's order.
                summary.DateStarts = handGraphDatas.First().Date;
                summary.DateEnds = handGraphDatas.Last().Date;

                summary.NetWon = sum.AmountWonInUnits(options.AmountUnits);
                summary.EvNetWon = sum.AllInEvInUnits(options.AmountUnits);
                // For example, 300 hands over 2 hours gives 150. With no time played, a single
                // hand reports 1 and anything else reports 0.
                summary.HandsPerHour = summary.TimePlayed.Ticks <= 0
                    ? ((handsCount == 1) ? 1 : 0)
                    : (int) Math.Round(handsCount/summary.TimePlayed.TotalHours);

                // This is the summed per-table active time divided by total time played. For
                // example, two tables each active for 1 hour within 1 hour played gives 2.0. The
                // zero-time case mirrors HandsPerHour.
                summary.TablesCountAverage = summary.TimePlayed.Ticks <= 0
                    ? ((handsCount == 1) ? 1 : 0)
                    : ((double) tableActivities.Values.Sum(x => x.ActiveTime.Ticks)/summary.TimePlayed.Ticks).Rounded(1);

                // For example, 50 big blinds won over 1000 hands gives 5.
                summary.WinRateBb100 = Math.Round(sum.AmountWonInBB / handsCount * 100, 2);

                if (!winGraphVectorSum.Equals(new WinGraphVector()))
                    winGraphVectorPoints.Add(winGraphVectorSum);

                var amountRange = new Range(amountMin, amountMax);

                var width = amountRange.Width;
                // The spacing is derived from the unpadded span, truncated to int. If it comes out
                // as 0, 100 is used instead.
                var smallStep = GetSmallStep((int) width);

                if (smallStep == 0)
                {
                    smallStep = 100;
                }

                // Both ends snap outward to a multiple of smallStep plus two extra steps, and the
                // int cast truncates toward zero. For example, min -430 and max 1270 give width
                // 1700 and smallStep 40. The right end becomes (31+2)*40=1320 and the left end
                // becomes (-10-2)*40=-480, so the padded width is 1800.
                amountRange.Right = ((int) (amountRange.Right/smallStep) + 2)*smallStep;
                amountRange.Left = ((int) (amountRange.Left/smallStep) - 2)*smallStep;
                width = amountRange.Width;

                //min/max normalizing
                double xFactor = 1.0/handsCount;
                // These are the reciprocals of the hand count and the padded width. They are
                // handed to Scale for each point so that hand counts and flipped amounts fall on a
                // 0 to 1 scale.
                double yFactor = 1.0/width;

                var winGraphViewData = new WinGraphViewData()
                {
                    VerticalGridLines = GetHandsGridLines(handsCount),
                    HorizontalGridLines = GetAmountGridLines((int) amountRange.Left, (int) amountRange.Right, options.AmountUnits),
                    WinGraphPoints = new List<WinGraphPoint>()
                    {
                        new WinGraphPoint()
                        {
                            // An amount v is placed at (width + Left - v)/width, measured down
                            // from the top. Zero therefore lands at Right/width, which is the same
                            // offset as the zero grid line. This seed point at X 0 is already
                            // normalized and is not scaled.
                            AmountWon = amountRange.Right/width,
                            AmountWonWithoutSd = amountRange.Right/width,
                            AmountWonAtSd = amountRange.Right/width,
                            AllinEv = amountRange.Right/width
                        }
                    },
                    AmountRange = amountRange,
                    HandsCount = handsCount
                };

                //points scaling
                sum = new WinGraphVector();

                // Big-blind graphs read the sums already kept in big blinds. Other units convert
                // the raw sums through ToUnits. Both loops re-accumulate the bucketed vectors, so
                // each point is cumulative up to its last hand.
                if (options.AmountUnits == AmountUnits.BigBlind)
                {
                    foreach (var graphPoint in winGraphVectorPoints)
                    {
                        sum += graphPoint;

                        winGraphViewData.WinGraphPoints.Add(new WinGraphPoint()
                        {
                            X = sum.HandsCount,

                            AmountWon = width + (amountRange.Left - sum.AmountWonInBB),
                            AmountWonAtSd = width + (amountRange.Left - sum.AmountWonAtSDInBB),
                            AmountWonWithoutSd = width + (amountRange.Left - sum.AmountWonWithoutSDInBB),
                            AllinEv = width + (amountRange.Left - sum.AllinEVInBB),
                        }.Scale(xFactor, yFactor));
                    }
                }
                else
                {
                    foreach (var graphPoint in winGraphVectorPoints)
                    {
                        sum += graphPoint;

                        winGraphViewData.WinGraphPoints.Add(new WinGraphPoint()
                        {
                            X = sum.HandsCount,

                            AmountWon = width + (amountRange.Left - WinGraphVector.ToUnits(sum.AmountWon, options.AmountUnits)),
                            AmountWonAtSd = width + (amountRange.Left - WinGraphVector.ToUnits(sum.AmountWonAtSD, options.AmountUnits)),
                            AmountWonWithoutSd = width + (amountRange.Left - WinGraphVector.ToUnits(sum.AmountWonWithoutSD, options.AmountUnits)),
                            AllinEv = width + (amountRange.Left - WinGraphVector.ToUnits(sum.AllinEV, options.AmountUnits)),
                        }.Scale(xFactor, yFactor));
                    }
                }

                return winGraphViewData;
            }
            catch (Exception exception)
            {
                // Partial statistics are discarded: the out summary is replaced with an empty one
                // so it is assigned on this path as well. Exceptions thrown by GetAmountGridLines
                // end up here too.
                LogSessions.Main.LogExceptionUnique("in WinGraphHelpe.GetWinGraphViewData", exception);
                summary = new WinGraphSummary();
                return new WinGraphViewData();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<GraphGridLineData> GetHandsGridLines(int handsCount)
        {
            // For example, 5000 hands gives a step of 500 and 10 intervals. That produces titled
            // lines at offsets 0, 0.1 and so on up to 1.
            int smallStep = GetStep(handsCount);

            List<GraphGridLineData> lines = new List<GraphGridLineData>();

            int axesCount = handsCount / smallStep;

            for (int i = 0; i <= axesCount; i++)
            {
                lines.Add(new GraphGridLineData()
                {
                    Offset = ((double)i * smallStep / handsCount),
                    Title = (i * smallStep).ToStringWithComma()
                });
            }

            // An untitled line at offset 1 marks the right edge.
            lines.Add(new GraphGridLineData()
            {
                Offset = 1
            });

            return lines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<GraphGridLineData> GetAmountGridLines(int minAmount, int maxAmount, AmountUnits amountUnits)
        {
            int amountRange = maxAmount - minAmount;

            // For example, the padded range -480 to 1320 spans 1800. That gives a big step of 200,
            // for titled lines, and a small step of 40, for plain lines.
            int bigStep = GetStep(amountRange);
            int smallStep = GetSmallStep(amountRange);

            // A zero span or zero step would divide by zero or loop without end below, so these
            // cases throw instead.
            if (amountRange == 0)
                throw new InvalidOperationException($"height can't be null. maxAmount={maxAmount}, minAmount={minAmount}");
            if (bigStep == 0)
                throw new InvalidOperationException($"{nameof(bigStep)} can't be null. maxAmount={maxAmount}, minAmount={minAmount}");
            if (smallStep == 0)
                throw new InvalidOperationException($"{nameof(smallStep)} can't be null. maxAmount={maxAmount}, minAmount={minAmount}");

            List<GraphGridLineData> lines = new List<GraphGridLineData>();

            // Offsets grow downward from the top edge. Zero sits at max/range, which is
            // 1320/1800≈0.733 in the example above.
            double zeroOffset = (double) maxAmount/amountRange;

            lines.Add(new GraphGridLineData()
            {
                Offset = zeroOffset,
                IsMainAxe = true,
                Title = GetTitleWithUnits(0, amountUnits)
            });

            // Positive lines run upward from zero, one for each small step that fits under
            // maxAmount. Every multiple of bigStep is highlighted and titled, which in the example
            // means every fifth line, at 200, 400 and so on.
            for (int i = 1; i <= maxAmount/smallStep; i++)
            {
                GraphGridLineData gridLine = new GraphGridLineData()
                {
                    Offset = (zeroOffset - ((double)i*smallStep/amountRange))
                };

                if (smallStep*i%bigStep == 0)
                {
                    gridLine.IsHighlightedAxe = true;
                    gridLine.Title = GetTitleWithUnits(i*smallStep, amountUnits);
                }

                lines.Add(gridLine);
            }

            // Negative lines run downward, with offsets above zeroOffset. The loop bound uses
            // integer division, which truncates toward zero, so -480/40 gives -12. The highlight
            // test on the negative product still works because the remainder is 0 for any exact
            // multiple.
            for (int i = -1; i >= minAmount/smallStep; i--)
            {
                GraphGridLineData gridLine = new GraphGridLineData()
                {
                    Offset = (zeroOffset - ((double)i*smallStep/amountRange))
                };

                if (smallStep*i%bigStep == 0)
                {
                    gridLine.IsHighlightedAxe = true;
                    gridLine.Title = GetTitleWithUnits(i*smallStep, amountUnits);
                }

                lines.Add(gridLine);
            }

            return lines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTitleWithUnits(int amount, AmountUnits units)
        {
            string result = String.Empty;

            // The sign is written first, before any currency symbol, and the magnitude is then
            // formatted. For example, -250 in USD gives "-$" followed by 2.5 passed through
            // ToStringWithComma.
            if (amount < 0)
                result = "-";

            amount = Math.Abs(amount);

            // Currency units divide the amount by 100 and add a symbol. Big blinds and chips show
            // the integer as is. Any other unit throws.
            switch (units)
            {
                case AmountUnits.USD:
                    result += "$" + (amount / 100.00).Rounded(2).ToStringWithComma();
                    break;
                case AmountUnits.BigBlind:
                    result += amount.ToStringWithComma();
                    break;
                case AmountUnits.Chip:
                    result += amount.ToStringWithComma();
                    break;
                case AmountUnits.EUR:
                    result += "€" + (amount / 100.00).Rounded(2).ToStringWithComma();
                    break;
                case AmountUnits.GBP:
                    result += "£" + (amount / 100.00).Rounded(2).ToStringWithComma();
                    break;
                case AmountUnits.RMB:
                    result += "¥" + (amount / 100.00).Rounded(2).ToStringWithComma();
                    break;
                default:
                    throw new NotImplementedException();
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTitle(double amount, string units)
        {
            // Rounding happens before the sign test, and the sign is then placed ahead of the
            // units string. For example, -3.456 with "$" gives "-$" followed by the formatted
            // 3.46.
            amount = amount.Rounded(2);
            var sign = amount < 0 ? "-" : null;

            return $"{sign}{units}{Math.Abs(amount).ToStringWithComma()}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTitle(double amount, string units, int roundTo)
        {
            return GetTitle(amount.Rounded(2), units);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSmallStep(int maxValue)
        {
            int step = GetStep(maxValue);

            // A step divisible by 5 is split into five sub-steps, so 200 gives 40 and 500 gives
            // 100. Other steps are returned unchanged, so 1 stays 1 and 2 stays 2.
            return (step%5 == 0) ? step/5 : step;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStep(int maxValue)
        {
            // The chosen step should divide maxValue into roughly 4 to 10 parts. For 1700, that
            // means a step between 170 and 425.
            Range range = new Range(maxValue/10.0, maxValue/4.0);

            // x is the largest power of ten not above maxValue, so 1700 gives 1000. The candidates
            // x/10, x/5 and x/2 are then tried in that order, and 1700 picks 200.
            int x = (int) Math.Pow(10, (int) Math.Log10(maxValue));

            int[] steps = new[] {x/10, x/5, x/2};
            int step = steps.FirstOrDefault(value => range.Contains(value, 0));

            // When no candidate fits, the power of ten itself is returned. For 5, the candidates
            // truncate to 0, so the result is 1.
            if (step == 0)
                return x;

            return step;
        }

        /// <summary>
        /// This is per-table state keyed by TableNameMask. It holds the time of the table's latest
        /// hand and the sum of its short gaps.
        /// </summary>
        private class TableActivities
        {
            public DateTime LastHandDateTime;
            public TimeSpan ActiveTime;
        }
    }
}
