/*
 * Starts the summaries as an empty, non-null dictionary of PlayerTournamentSummary keyed by long.
 */
using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    public partial class PlayerTournamentSummaries
    {
        /// <summary>No tournament yet.</summary>
        public PlayerTournamentSummaries()
        {
            Summaries = new Dictionary<long, PlayerTournamentSummary>();
        }
    }
}
