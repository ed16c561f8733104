/*
 * Holds a duration alongside tournament win totals and folds player tournament summaries into
 * those totals.
 */
#region

using System;
using ZenreVex.DataModel;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.DataView
{
    public class TournamentSessionsSummary
    {
        public TimeSpan Duration { get; set; }

        public TournamentsWinData WinData { get; set; }

        public TournamentSessionsSummary Add(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
        {
            // WinData must be assigned before Add runs; returning this lets Add calls chain.
            WinData.Add(summary, info, currency);

            return this;
        }
    }
}
