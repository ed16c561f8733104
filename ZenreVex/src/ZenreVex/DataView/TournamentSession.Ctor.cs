using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class TournamentSession
    {
        /// <summary>A session that starts with one tournament; its amounts are counted in the currency given.</summary>
        public TournamentSession(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
        {
            Currency = currency;
            Tournaments = new List<LastTournamentsReportRow>();
            WinData = new TournamentsWinData();
            // The dates start from this first summary; Add only widens them.
            DateStarts = summary.DateStart;
            DateEnds = summary.DateEnd;
            // The first tournament goes through Add like later ones, so its row, winnings and
            // rebuys are counted.
            Add(summary, info);
        }
    }
}
