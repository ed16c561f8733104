/*
 * Builds the data for a range report. It first drops any stored result and checks that the
 * report's game type exists. It then collects matching players and fills Data in one of three
 * ways: computed stats, an empty set for a custom report without stats, or summed per-player data.
 * The optional observer hears the start and end of each phase. BuildReportAsync only moves the
 * synchronous build onto a task. _result is instance state that each build overwrites, so one
 * builder should run one build at a time.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuilder
    {
        /// <summary>
        /// May be null, and each notification to it is guarded.
        /// </summary>
        private readonly IRangeReportBuildObserver _observer;
        /// <summary>
        /// Reset at the start of every BuildReport and returned at each exit.
        /// </summary>
        private RangeReportResultData _result;

        public async Task<RangeReportResultData> BuildReportAsync(RangeReport report, CancellationToken cancellationToken)
        {
            // The token is not passed to StartNew, so cancellation is only seen inside
            // BuildReport.
            var data = await Task.Factory.StartNew(() => BuildReport(report, cancellationToken));
            return data;
        }

        public RangeReportResultData BuildReport(RangeReport report, CancellationToken cancellationToken)
        {
            if (report == null)
                throw new ArgumentNullException(nameof(report));

            // Stored data goes first, so a stale saved result never outlives a rebuild, even one
            // that stops early at the game-type check.
            Workflow.Get<IRangeResearchDbService>().DeleteReport(report.Id);

            _result = new RangeReportResultData();

            // An unknown game type ends the build with an empty result after the stored data is
            // already gone.
            if (ConfigGameTypes.I.FindGameType(report.GameTypeOptionId) == null)
            {
                LogSessions.RangeResearch.LogErrorUnqiue("GameTypeOption not found in RangeReportBuilder.BuildReport");
                return _result;
            }

            if (_observer != null)
                _observer.OnFindingPlayersStarted();

            foreach (var player in RangeReportBuildHelper.FindPlayers(report, cancellationToken, _observer).EnumerateCatch(LogSessions.RangeResearch))
            {
                // After cancellation the loop keeps draining the enumerator but adds no more
                // players, so FoundPlayers holds only those found before it.
                if (cancellationToken.IsCancellationRequested)
                    continue;

                _result.FoundPlayers.Add(player);
            }

            if (_observer != null)
                _observer.OnFindingPlayersCompleted();

            if (report.HasStatsToCalculate)
            {
                // When the report hits all players, no player set is passed and stats are not
                // limited to FoundPlayers. Otherwise the found players go in as a hash set.
                _result.Data = RangeReportBuildHelper.CalculateStats(report.StatsToCalculate.ToList(), report.HitsAllPlayers(), report.HitsAllPlayers() ? null : _result.FoundPlayers.ToHashSet(), _observer,
                    ConfigGameTypes.I.GetGameTypeOrThrow(report.GameTypeOptionId), cancellationToken);
            }
            else if (report.IsCustomFilterReport || report.IsCustomPopupReport)
            {
                _result.Data = new GameTypeStatData();
                LogSessions.RangeResearch.LogWarning("Trying to build range research report for custom popup without any stat in it.");
            }
            else
            {
                _observer?.OnLoadingDataStarted();

                // Stat-less plain reports sum each found player's stored data for the report's
                // game type.
                _result.Data = new RangeResearchDbServiceOnlyPlayers().GetReportData(_result.FoundPlayers, _observer, report.GameTypeOptionId, cancellationToken);

                _observer?.OnLoadingDataCompleted();
            }

            return _result;
        }
    }
}
