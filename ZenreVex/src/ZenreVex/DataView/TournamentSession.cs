/*
 * Groups one player's tournament results into a session whose time span grows to cover every added
 * tournament. Add widens the start and end dates, appends a report row, folds the summary into
 * WinData and sums rebuys, so Tournaments and WinData must be assigned before the first call.
 * OverlapsHand tells whether a hand falls inside the span or close enough before or after it to
 * belong to the same session.
 */
using System;
using System.Collections.Generic;

using Common;

using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class TournamentSession
    {
        public DateTime DateStarts { get; set; }

        public DateTime DateEnds { get; set; }

        /// <summary>
        /// Clamped to zero when DateEnds does not come after DateStarts.
        /// </summary>
        public TimeSpan Length => DateEnds > DateStarts ? DateEnds - DateStarts : TimeSpan.Zero;

        public List<LastTournamentsReportRow> Tournaments { get; set; }

        public TournamentsWinData WinData { get; set; }

        public Currencies Currency { get; set; }

        public int RebuysCount { get; set; }

        public void Add(PlayerTournamentSummary summary, TournamentInfo info)
        {
            // The span only grows: a summary outside the current bounds stretches it, and one
            // inside leaves it unchanged.
            if (DateEnds < summary.DateEnd)
                DateEnds = summary.DateEnd;

            if (DateStarts > summary.DateStart)
                DateStarts = summary.DateStart;

            Tournaments.Add(new LastTournamentsReportRow(summary, info, Currency));

            WinData.Add(summary, info, Currency);

            RebuysCount += summary.RebuysCount;
        }

        public bool OverlapsHand(Hand hand)
        {
            if (new DateRange(DateStarts, DateEnds).Contains(hand.DatePlayed))
                return true;

            if (hand.DatePlayed > DateEnds)
            {
                // Strict less-than, so a hand played exactly MaxInactiveIntervalInSession after
                // DateEnds is not counted as part of the session.
                if (hand.DatePlayed - DateEnds < SessionsHelper.MaxInactiveIntervalInSession)
                    return true;
            }

            if (hand.DatePlayed < DateStarts)
                return DateStarts - hand.DatePlayed < SessionsHelper.MaxInactiveIntervalInSession;

            return false;
        }
    }
}
