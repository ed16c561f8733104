/*
 * Accumulates tournament results for a date range and currency: each IncrementWinnings call adds
 * to the prize and buy-in totals and updates a running average ROI.
 */
using System;

using Common;

using ZenreVex.Poker;

using JetBrains.Annotations;

namespace ZenreVex.DataView
{
    public class TournamentWinGraphSummary
    {
        [PublicAPI]
        public DateTime DateStarts { get; set; }

        [PublicAPI]
        public DateTime DateEnds { get; set; }

        [PublicAPI]
        public int TournamentsCount { get; private set; }

        [PublicAPI]
        public double Prizes { get; private set; }

        [PublicAPI]
        public double BuyIns { get; private set; }

        [PublicAPI]
        public double Roi { get; private set; }

        [PublicAPI]
        public double RoiInPercents
        {
            get
            {
                return (Roi*100).Rounded(2);
            }
        }

        [PublicAPI]
        public double NetWon
        {
            get
            {
                return Prizes - BuyIns;
            }
        }

        [PublicAPI]
        public Currencies Currency { get; set; }

        /// <summary>
        /// Counts only tournaments with a positive buy-in; it weights the running Roi average.
        /// </summary>
        private int _roiTournamentsCount;

        [PublicAPI]
        public void IncrementWinnings(double prize, double buyins)
        {
            Prizes += prize;
            BuyIns += buyins;
            // Free tournaments are left out of the ROI to avoid dividing by zero, but they still
            // count in TournamentsCount.
            if (buyins > 0)
            {
                // Running mean of per-tournament ROI; e.g. Roi 0.5 over 2 tournaments, then prize
                // 30 and buy-in 10 gives (0.5*2 + 2)/3 = 1.0.
                Roi = (Roi * _roiTournamentsCount + (prize - buyins) / buyins) / (_roiTournamentsCount + 1);
                _roiTournamentsCount += 1;
            }
            TournamentsCount += 1;
        }
    }
}
