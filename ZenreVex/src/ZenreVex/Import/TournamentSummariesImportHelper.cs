/*
 * Builds tournament summaries from parsed data, either in bulk or one at a time. The bulk path
 * shares one statistics provider across all summaries. It then records progress, saves the
 * collected player statistics, notifies the observer and saves tournament info, in that order. The
 * single path builds one summary, then updates the built count and the processed-summaries
 * tracking.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import.Helpers;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Common;

namespace ZenreVex.Import
{
    public class TournamentSummariesImportHelper
    {
        public static UnbuiltTournamentSummariesProvider _unbuiltSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ImportSummaries(IEnumerable<TournamentSummaryDbData> summaries, CancellationToken cancellationToken, ITournamentSummariesImportObserver observer)
        {
            LogSessions.Import.EnterMethod("ImportSummaries");
            try
            {
                var psdProvider = new PsdForTournamentSummaryProvider();
                var tournamentParseResultProcessor = new TournamentSummaryBuildHelper(psdProvider);
                int maxImportedSummairyId = 0;
                int importedSummariesCount = 0;
                var stopwatch = Stopwatch.StartNew();

                // Cancellation breaks out of the loop rather than returning, so summaries already
                // built are still recorded and their statistics saved below.
                foreach (var data in summaries)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        LogSessions.Import.LogMessage("Tournament summaries import has been canceled.");
                        break;
                    }

                    tournamentParseResultProcessor.BuildTournamentSummaryOrCatch(data.Data, false);

                    observer?.OnSummaryImported();
                    // Holds the ID of the last summary processed, which is the maximum only if the
                    // input arrives in ascending ID order.
                    maxImportedSummairyId = data.IdInDatabase;
                    importedSummariesCount++;
                }

                // Zero means nothing was processed, so progress is left untouched for an empty or
                // immediately cancelled import.
                if (maxImportedSummairyId != 0)
                {
                    _unbuiltSummariesProvider.MarkMaxSummaryIdBuilt(maxImportedSummairyId);
                    _unbuiltSummariesProvider.IncrementSummariesBuiltCount(importedSummariesCount);
                }

                // Statistics are written once after the loop instead of once per summary.
                psdProvider.SaveChanges();
                observer?.OnSummariesImportCompleted();
                Workflow.Get<TournamentInfoRepository>().Save();
                stopwatch.Stop();
                LogSessions.Import.LogMessage($"{importedSummariesCount} tournament summaries built for {stopwatch.Elapsed}");
            }
            finally
            {
                LogSessions.Import.LeaveMethod("ImportSummaries");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ImportSingleSummary(ZenreVex.ParseAndProcess.Entities.TournamentSummaryParseData summary, bool markPsdAsChangedByAutoImport = false)
        {
            new TournamentSummaryBuildHelper(new PsdForTournamentSummaryProvider()).
                BuildTournamentSummaryOrCatch(summary, markPsdAsChangedByAutoImport);

            _unbuiltSummariesProvider.IncrementSummariesBuiltCount(1);

            Workflow.Get<ProcessedSummariesProvider>().HandleSummaryAutoimported(summary.TournamentId);
        }
    }
}
