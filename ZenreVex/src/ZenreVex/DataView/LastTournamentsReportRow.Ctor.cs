using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class LastTournamentsReportRow
    {
        /// <summary>A row of the last tournaments report, filled by the initializer.</summary>
        public LastTournamentsReportRow()
        {
        }

        /// <summary>
        /// A tournament the player finished: its summary, its info and type, and its net won in the currency given
        /// (0 when the tournament's buy-in or rebuys are unknown).
        /// </summary>
        public LastTournamentsReportRow(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
        {
            Summary = summary;
            TournamentInfo = info;
            Type = TournamentType.FromTournamentInfo(info);
            // Null when the buy-in or rebuys are unknown; the row then shows 0.
            double? netWon = summary.NetWon(info);
            // Converted from the tournament's own currency into the one given, so rows in mixed
            // currencies are shown in one currency.
            NetWon = netWon.HasValue ? netWon.Value.ConvertCurrencies(info.Currency, currency) : 0d;
        }
    }
}
