/*
 * Orders tournament summaries by start date, falling back to tournament id when two start at the
 * same moment; a null argument raises ArgumentNullException instead of being sorted.
 */
namespace ZenreVex.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class PlayerTournamentSummaryComparer : IComparer<PlayerTournamentSummary>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(PlayerTournamentSummary x, PlayerTournamentSummary y)
        {
            if (ReferenceEquals(x, null)) throw new ArgumentNullException(nameof(x));
            if (ReferenceEquals(y, null)) throw new ArgumentNullException(nameof(y));

            // Only equal DateStart values reach the id comparison.
            if (x.DateStart != y.DateStart)
            {
                return x.DateStart.CompareTo(y.DateStart);
            }

            return x.TournamentId.CompareTo(y.TournamentId);
        }
    }
}
