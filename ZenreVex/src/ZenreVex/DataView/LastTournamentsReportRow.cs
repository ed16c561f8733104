/*
 * Holds one tournament row for a report: its tournament info, the player's summary, its type and a
 * net-won amount, all as plain properties that raise no change notification. GetReportHandDatas
 * picks from given hand data the entries belonging to this row's tournament.
 */
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public partial class LastTournamentsReportRow
    {
        TournamentInfo _tournamentInfo;
        public TournamentInfo TournamentInfo
        {
            get => _tournamentInfo;
            set
            {
                _tournamentInfo = value;
            }
        }

        PlayerTournamentSummary _summary;
        public PlayerTournamentSummary Summary
        {
            get => _summary;
            set
            {
                _summary = value;
            }
        }
        
        TournamentType _type;
        public TournamentType Type
        {
            get => _type;
            set
            {
                _type = value;
            }
        }
        double netWon;
        public double NetWon { get => netWon; set => netWon = value; }

        /// <summary>
        /// The filter is lazy and reads TournamentInfo on each test, so a null TournamentInfo at
        /// enumeration time throws NullReferenceException.
        /// </summary>
        public IEnumerable<ReportHandData> GetReportHandDatas(IEnumerable<ReportHandData> playerReportData)
        {
            return playerReportData.Where(a => a.TournamentId == TournamentInfo.Id);
        }
    }   
}
