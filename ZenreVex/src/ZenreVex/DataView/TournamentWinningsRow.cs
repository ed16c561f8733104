/*
 * Holds one row of tournament winnings and places data with its tournament ids and currency, and
 * lazily collects the player's filtered hand data for those tournaments.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class TournamentWinningsRow
    {
        public object Title { get; set; }

        public List<long> TounamentsIds { get; set; }

        public TournamentsWinData WinningsData { get; set; }

        public TournamentsPlacesData PlacesData { get; set; }

        public Currencies Currency { get; set; }

        public IEnumerable<int> GetHandsIds(PlayerReportData playerReportData, ReportFilter filter)
        {
            return GetReportHandDatas(playerReportData, filter).Select(x => x.HandId).NotEqual(0);
        }

        /// <summary>
        /// Runs lazily, yielding hands in TounamentsIds order, so a repeated id yields its hands
        /// again; a null playerReportData yields nothing.
        /// </summary>
        public IEnumerable<ReportHandData> GetReportHandDatas(PlayerReportData playerReportData, ReportFilter filter)
        {
            if (playerReportData == null) yield break;

            foreach (var tounamentsId in TounamentsIds)
            {
                foreach (var reportHandData in playerReportData.TourneysDatas.Where(x => x.TournamentId == tounamentsId).ToList())
                {
                    // A null filter or ReportHandDataFilter passes every hand; otherwise hands
                    // failing Hits are skipped.
                    if (filter?.ReportHandDataFilter != null && !filter.ReportHandDataFilter.Hits(reportHandData))
                        continue;
                    yield return reportHandData;
                }
            }
        }
    }
}
