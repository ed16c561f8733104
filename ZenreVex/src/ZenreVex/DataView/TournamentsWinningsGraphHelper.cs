/*
 * Converts an ordered list of tournament results into a normalized cumulative net-winnings curve,
 * grid lines and a running totals summary, all in one target currency. Each tournament contributes
 * a step of one on X and its net result on Y. Long lists are merged into buckets to cap the point
 * count. The steps are then summed and scaled into the unit square with the Y axis flipped.
 */
using System.Linq;
using ZenreVex.Common;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class TournamentsWinningsGraphHelper
    {
        public static TournamentWinningsGraphViewData GetViewData(List<System.Tuple<PlayerTournamentSummary, TournamentInfo>> summaries,
            Currencies currency, out TournamentWinGraphSummary graphSummary, int maxPointsCount = 1000)
        {
            int summariesCount = summaries.Count;
            // Integer division; only used when the count exceeds twice maxPointsCount, so there it
            // is at least 2.
            int step = summariesCount / maxPointsCount;

            // Starting at (0, 0) keeps zero inside the Y range even if the running total never
            // crosses it.
            var vRange = new Range ( 0, 0 );
            graphSummary = new TournamentWinGraphSummary
            {
                Currency = currency,
                DateStarts = summaries.FirstOrDefault()?.Item1.DateStart ?? default(System.DateTime),
                DateEnds = summaries.LastOrDefault ()?.Item1.DateEnd ?? default ( System.DateTime ),
            };

            // With no summaries, the summary still carries default dates and the view data is left
            // empty.
            if ( summaries.Count == 0 )
            {
                return new TournamentWinningsGraphViewData ();
            }

            var vectors = new List<Vector> ();
            var prevVector = new Vector ();
            for ( var index = 0; index < summaries.Count; index++ )
            {
                var tuple = summaries[index];
                var item1 = tuple.Item1;
                var item2 = tuple.Item2;
                // Pairs missing either part add no step, yet scaleX still divides by the full
                // count.
                if ( item2 == null ) continue;
                if ( item1 == null ) continue;

                graphSummary.IncrementWinnings (
                    item1.Prize.ConvertCurrencies ( item2.Currency, currency ),
                    ( item1.TotalMoneyInvested(item2) ?? 0 ).ConvertCurrencies ( item2.Currency, currency )
                );

                if ( graphSummary.NetWon < vRange.Left )
                {
                    vRange.Left = graphSummary.NetWon;
                }
                if ( graphSummary.NetWon > vRange.Right )
                {
                    vRange.Right = graphSummary.NetWon;
                }

                var xy = new Vector ( 1, ( item1.NetWon(item2) ?? 0 ).ConvertCurrencies ( item2.Currency, currency ) );

                // Bucketing example: 2500 summaries, max 1000, step 2. Indexes 0 to 2 form the
                // first bucket, then one bucket every two indexes, and the last index flushes any
                // remainder. A bucket's X is the number of tournaments it holds.
                if ( summariesCount > maxPointsCount * 2 )
                {
                    prevVector += xy;
                    if ( index != 0 && index % step == 0 || index == summaries.Count - 1 )
                    {
                        vectors.Add ( prevVector );
                        prevVector = new Vector ();
                    }
                }
                else
                {
                    vectors.Add ( xy );
                }
            }

            double vRangeWidth = vRange.Width;
            // The step is picked in hundredths of a unit; a zero result falls back to 1.
            double step1 = WinGraphHelper.GetSmallStep ( ( int ) ( vRangeWidth * 100 ) ) / 100.0;
            if ( step1.IsAlmostZero() )
            {
                step1 = 1;
            }
            // Truncate toward zero, then pad by two steps: with a step of 10, Right 37.5 becomes
            // 50 and Left -12 becomes -30.
            vRange.Right = ( ( int ) ( vRange.Right / step1 ) + 2 ) * step1;
            vRange.Left = ( ( int ) ( vRange.Left / step1 ) - 2 ) * step1;
            vRangeWidth = vRange.Width;

            double scaleX = 1.0 / summariesCount;
            double scaleY = 1.0 / vRangeWidth;

            var prev = new Vector ();
            var data = new TournamentWinningsGraphViewData ()
            {
                AmountRange = vRange,
                VerticalGridLines = WinGraphHelper.GetHandsGridLines ( summariesCount ),
                HorizontalGridLines = WinGraphHelper.GetAmountGridLines (
                    minAmount: ( int ) ( vRange.Left * 100 ),
                    maxAmount: ( int ) ( vRange.Right * 100 ),
                    amountUnits: currency.ToAmountUnits ()
                ),
                TournamensCount = summariesCount,
                Points = new List<Point>
                {
                    new Point ( 0, vRange.Right / vRangeWidth )
                }
            };
            // Y maps to (Right - cumulative) / width, so Right is 0 and Left is 1. With Left -30
            // and Right 50, a total of 10 gives 0.5; the first point is net 0 at X 0.
            foreach ( var xy in vectors )
            {
                prev += xy;
                data.Points.Add (
                    new Point ( prev.X, vRangeWidth + ( vRange.Left - prev.Y ) )
                        .Scale ( scaleX, scaleY )
                );
            }

            return data;
        }
    }
}
