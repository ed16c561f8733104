/*
 * Decides whether a hand belongs in a report, and keeps a running session length across calls.
 * Each call to ProcessReportHandData first moves the session clock forward using the hand's date.
 * For tournament hands it then checks the rebuy count from the player's tournament summaries and
 * the tournament's stored info. Every hand that gets that far must pass the hand-data filter and
 * the session-length range. The fields ending in HitsAllHands let whole checks be skipped.
 */
using System;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class ReportFilterHelper
    {
        private readonly bool _tournamentsMode;

        private readonly PlayerStatisticsData _playerStatisticsData;

        private ReportFilter _reportFilter;

        public ReportFilter ReportFilter
        {
            get => _reportFilter;
            set => _reportFilter = value;
        }

        private bool _allHandsMode;

        /// <summary>
        /// When true, the tournament-info lookup and check below are skipped entirely.
        /// </summary>
        private bool _tournamentInfoFilterHitsAllHands;
        
        private bool _rebuysRangeHitsAllHands;

        private TournamentInfoRepository _tournamentInfoRepository;

        /// <summary>
        /// Running session state carried from one call to the next, so results depend on the order
        /// in which hands are processed.
        /// </summary>
        private TimeSpan _currentSessionLength;

        private DateTime _lastHandProcessedDate;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ProcessReportHandData(ReportHandData data)
        {
            // In all-hands mode the session clock is not advanced, and the session-length test
            // further down is skipped as well.
            if (!_allHandsMode)
            {
                // A gap longer than the inactivity limit starts a new session at zero; otherwise
                // the gap is added. Hands are expected in date order: an earlier date gives a
                // negative gap, which is added and shortens the length.
                if (data.Date - _lastHandProcessedDate > SessionsHelper.MaxInactiveIntervalInSession)
                    _currentSessionLength = default;
                else
                    _currentSessionLength += data.Date - _lastHandProcessedDate;

                _lastHandProcessedDate = data.Date;
            }

            if (!_tournamentsMode)
            {
                return ReportFilter.ReportHandDataFilter.Hits(data) && 
                       (_allHandsMode || ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes));
            }

            if (!_rebuysRangeHitsAllHands)
            {
                // A tournament with no summary counts as zero rebuys.
                if (!ReportFilter.RebuysRange.Contains(_playerStatisticsData.TournamentSummaries.GetSummary(data.TournamentId)?.RebuysCount ?? 0)) 
                    return false;
            }
            
            if (!_tournamentInfoFilterHitsAllHands)
            {
                TournamentInfo tournamentInfo = _tournamentInfoRepository.Get(data.TournamentId);
                // While the tournament-info filter is active, hands from tournaments with no
                // stored info are dropped.
                if (tournamentInfo == null) return false;

                if (!ReportFilter.TournamentInfoFilter.Hits(tournamentInfo)) return false;
            }
            
            return ReportFilter.ReportHandDataFilter.Hits(data) && 
                   (_allHandsMode || ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes));
        }
    }
}
