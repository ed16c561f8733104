/*
 * Imports poker hand histories and tournament summaries into the database, either from files or
 * from raw hand-history strings. ImportFromFiles skips files that were already imported. It sends
 * XML and plain hand-history files through parallel light parsing into ImportHands, and sends
 * recognised summary files to ImportTournamentSummary. ImportHands drops outdated and duplicate
 * hands, updates player base stats, streams new hands to a bulk COPY writer and tracks the
 * earliest and latest dates it saw. StartImportOperations must run before any import, since it
 * creates the writers and resets the duplicate checks. Dispose runs OnFinish, which flushes stats,
 * widens the stored date range, reports stop or completion and disposes the writers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public partial class LightManualImportHelper : IDisposable
    {
        public CancellationToken CancellationToken { get; set; }

        private readonly PlayersBaseStatsRepository playerStatsBaseRepository;
        private readonly CheckDuplicates checkDuplicates;

        /// <summary>
        /// Set to zero by each public import entry point and incremented once per hand written, so
        /// the returned count covers only that call.
        /// </summary>
        private int addedHandsCount;
        /// <summary>
        /// OnFinish treats DateTime.MaxValue here as meaning no hand was seen; an earlier value is
        /// copied into DatabaseService.MinDatePlayed only if it is earlier than the stored one.
        /// </summary>
        private DateTime minDateParsed;
        /// <summary>
        /// The DateTime.MinValue counterpart of minDateParsed, used the same way to raise
        /// DatabaseService.MaxDatePlayed.
        /// </summary>
        private DateTime maxDateParsed;
        private readonly LightImportObserver observer;
        /// <summary>
        /// Hands and summaries dated before this are reported as outdated and not saved.
        /// </summary>
        private readonly DateTime minDatePlayed;
        private readonly int bulkSize;
        private SaveHandLightServiceCopyIn saveHandsService;
        private SaveTournamentSummaryCopyIn saveSummariesService;
        private TournamentSummaryDuplicatesService tournamentDuplicatesService;

        private void StartImportOperations()
        {
            // Marks stored history as inconsistent for the length of the import; OnFinish sets it
            // back to true.
            DatabaseService.IsHandHistoryConstistent = false;
            saveHandsService = new SaveHandLightServiceCopyIn(bulkSize);

            saveSummariesService = new SaveTournamentSummaryCopyIn(bulkSize);
            tournamentDuplicatesService = new TournamentSummaryDuplicatesService();

            checkDuplicates.Reset();
        }

        /// <summary>
        /// Entry point for importing hands
        /// </summary>
        /// <param name="files"></param>
        /// <returns>Number of imported hands</returns>
        public int ImportFromFiles(IEnumerable<string> files)
        {
            addedHandsCount = 0;
            int processedSummaries = 0;
            try
            {
                foreach (var file in files)
                {
                    if (CancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // The observer gets a duplicate-file event and the file is not opened again.
                    if (ImportedFilesService.IsFileImportedOrCatch(file, true))
                    {
                        observer.OnDuplicateFile();
                        continue;
                    }

                    int handsCountInFile = 0;
                    if (FileHelper.IsInXmlFormat(file))
                    {
                        // XML files are parsed as iPoker; null raw hands and hands whose parse
                        // returns null are dropped before ImportHands sees them.
                        handsCountInFile = ImportHands(HandsFromFilesProvider.GetHhFromIpokerFile(file)
                            .NotNull()
                            .AsParallel()
                            .WithCancellation(CancellationToken)
                            .Select(x => ParseLightHelper.ParseLightOrCatch(x, Rooms.IPoker))
                            .NotNull());
                    }
                    else
                    {
                        // Detection is by file name first; if the trimmed text then fails to parse
                        // (null), the file falls through to the hand-history path below.
                        if (TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(file)) &&
                            File.ReadAllText(file).Trim() is var summaryText && 
                            TournamentSummaryParseHelper.ParseOrCatch(summaryText) is { } parseData)
                        {
                            // Counts only summaries that were actually written, not duplicates,
                            // outdated ones or errors.
                            processedSummaries += ImportTournamentSummary(summaryText, parseData) ? 1 : 0;
                            observer.OnFileProcessed(file);
                            ImportedFilesService.MarkFileAsImported(file);
                            continue;
                        }

                        // Disposed at the end of each loop iteration, including on continue or
                        // break.
                        using var hhFromFileEnumerator = new HhFromFileEnumerator(file);

                        try
                        {
                            handsCountInFile = ImportHands(hhFromFileEnumerator.ToHhStrokesEnumeration()
                             .NotNull()
                             .AsParallel()
                             .WithCancellation(CancellationToken)
                             .Select(x => ParseLightHelper.ParseLightOrCatch(x.Hh, x.Strokes))
                             .NotNull());
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation during this file ends the whole file loop, so
                            // OnFileProcessed is not raised for this file.
                            break;
                        }
                    }

                    observer.OnFileProcessed(file);

                    // handsCountInFile holds what ImportHands returns, which is the number of
                    // outdated hands. The file is therefore marked imported only when none of its
                    // hands fell before minDatePlayed.
                    if (handsCountInFile == 0)
                    {
                        ImportedFilesService.MarkFileAsImported(file);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Runs in finally, so summaries written before a cancellation are still added to
                // the provider's count.
                if (processedSummaries > 0)
                {
                    Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount(processedSummaries);
                }
            }

            return addedHandsCount;
        }

        /// <summary>
        /// Parses raw hand-history strings in parallel and returns how many were added;
        /// cancellation ends the import quietly with the partial count.
        /// </summary>
        public int ImportFromHandHistory(IEnumerable<string> handhistories)
        {
            addedHandsCount = 0;

            try
            {
                ImportHands(handhistories
                    .AsParallel()
                    .WithCancellation(CancellationToken)
                    .Select(x => ParseLightHelper.ParseLightOrCatch(x))
                    .NotNull());
            }
            catch (OperationCanceledException)
            {
            }

            return addedHandsCount;
        }

        /// <summary>
        /// Pulls from the enumerator by hand so that each MoveNext sits inside the try. Errors from
        /// parallel parsing surface there, often wrapped in AggregateException, get reported, and
        /// the loop moves on to the next hand. Returns the outdated count, not the imported count.
        /// </summary>
        public int ImportHands(IEnumerable<HandLightParseResult> hands)
        {
            var enumerator = hands.GetEnumerator();
            HandLightParseResult? handLight = null;
            int handsOutdated = 0;
            while (true)
            {
                try
                {
                    if (CancellationToken.IsCancellationRequested || !enumerator.MoveNext())
                    {
                        break;
                    }

                    handLight = enumerator.Current;
                    // A null DatePlayed compares as false here, so an undated hand is never
                    // treated as outdated.
                    if (handLight.DatePlayed < minDatePlayed)
                    {
                        handsOutdated++;
                        observer.OnOutdatedHand(handLight);
                        continue;
                    }

                    // Duplicates are keyed on room plus game number; only new hands change stats
                    // or are written.
                    if (!checkDuplicates.DoesHandsExistsInDb(handLight.Room, handLight.GameNumber))
                    {
                        // Each player's VPIP, PFR and limp counters are updated before the hand is
                        // queued. OnFinish persists them through FlushChanges.
                        handLight.PlayersParseData.ForEach(x => playerStatsBaseRepository.UpdateBaseStats(x.Nickname, handLight.Room,
                        x.DidVpip, x.DidPfr, x.HadVpipOpp, x.DidLimp, x.HadLimpOpp));

                        saveHandsService.Write(handLight);
                        observer.OnHandImported(handLight);
                        addedHandsCount++;

                        // Example: if minDateParsed is a Tuesday and this hand was played the
                        // previous Sunday, minDateParsed moves back to that Sunday. A null date
                        // fails both comparisons and leaves the range unchanged.
                        if (handLight.DatePlayed < minDateParsed)
                        {
                            minDateParsed = handLight.DatePlayed ?? DateTime.Now;
                        }

                        if (handLight.DatePlayed > maxDateParsed)
                        {
                            maxDateParsed = handLight.DatePlayed ?? DateTime.Now;
                        }
                    }
                    else
                    {
                        observer.OnDuplicate(handLight);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (AggregateException e)
                {
                    // Each inner exception is reported separately. Parsing exceptions carry their
                    // own raw text; any other exception reports the text held in handLight and is
                    // logged.
                    foreach (var ex in e.InnerExceptions)
                    {
                        if (ex is HandParsingException)
                        {
                            observer.OnError(ex.Cast<HandParsingException>().Hh);
                        }
                        else
                        {
                            observer.OnError(handLight?.HH.ToString());
                            LogSessions.Import.LogExceptionUnique("in ImportHelper.ImportLightHands", ex);
                        }
                    }
                }
                catch (HandParsingException handEx)
                {
                    observer.OnError(handEx.Hh);
                }
                catch (Exception ex)
                {
                    observer.OnError(handLight?.HH.ToString());
                    LogSessions.Import.LogExceptionUnique("in ImportHelper.ImportLightHands", ex);
                }
            }

            return handsOutdated;
        }

        /// <summary>
        /// Returns true only when the summary is queued for saving. The duplicate check by
        /// tournament id and room comes before the date check. A null StartDate fails the
        /// comparison, so such a summary is imported.
        /// </summary>
        public bool ImportTournamentSummary(string summaryText, TournamentSummaryParseData parseData)
        {
            try
            {
                DateTime? summaryDate = parseData.StartDate;
                DateTime? settingsMinDatePlayed = minDatePlayed;

                if (tournamentDuplicatesService.IsImported(parseData.TournamentId, parseData.Room))
                {
                    observer.OnTournamentSummaryDuplicate();
                }
                else if (summaryDate < settingsMinDatePlayed)
                {
                    observer.OnTournamentSummaryOutdated();
                }
                else
                {
                    saveSummariesService.Write(new TournamentSummarySaveData()
                    {
                        ParseData = parseData,
                        SummaryText = summaryText
                    });
                    observer.OnTournamentSummaryImported();
                    return true;
                }
            }
            catch (Exception ex)
            {
                observer.OnTournamentSummaryError();
                LogSessions.Import.LogExceptionUnique("in LightManualImportHelper.ImportTournamentSummary", ex);
            }

            return false;
        }

        /// <summary>
        /// Order matters: stats are flushed and the date range is widened before the history is
        /// flagged consistent, and the observer is told about stop or completion before the writers
        /// are disposed.
        /// </summary>
        private void OnFinish()
        {
            observer.PerformingProgresslessOperation = true;
            playerStatsBaseRepository.FlushChanges();

            // The stored range is only ever widened, never narrowed.
            if (maxDateParsed != DateTime.MinValue && DatabaseService.MaxDatePlayed < maxDateParsed)
                DatabaseService.MaxDatePlayed = maxDateParsed;

            if (minDateParsed != DateTime.MaxValue && DatabaseService.MinDatePlayed > minDateParsed)
                DatabaseService.MinDatePlayed = minDateParsed;
            DatabaseService.IsHandHistoryConstistent = true;

            observer.PerformingProgresslessOperation = false;
            observer.OnOperationChanged();

            // A cancelled run reports OnStopped even though the hands written before cancellation
            // are kept.
            var cancelled = CancellationToken.IsCancellationRequested;
            if (cancelled)
            {
                observer.OnStopped();
            }
            else
            {
                observer.OnCompleted();
            }

            saveHandsService.Dispose();
            saveSummariesService.Dispose();
        }

        public void Dispose()
        {
            OnFinish();
        }
    }

    public partial class SaveHandLightServiceCopyIn : PgCopyIn<HandLightParseResult>
    {
        /// <summary>
        /// Written unchanged as the final column of every row.
        /// </summary>
        private readonly int bundle;

        private static readonly string charToRemove;

        /// <summary>
        /// Binary COPY maps values by position, so the order of date, room, game number, text and
        /// bundle must match the target column list.
        /// </summary>
        protected override void WriteIntoStream(HandLightParseResult hand, Npgsql.NpgsqlBinaryImporter writer)
        {
            writer.Write((object)hand.DatePlayed, NpgsqlTypes.NpgsqlDbType.Timestamp);
            writer.Write((short)hand.Room, NpgsqlTypes.NpgsqlDbType.Smallint);
            writer.Write(hand.GameNumber, NpgsqlTypes.NpgsqlDbType.Bigint);
            // Line endings become LF, and tabs and NUL characters are removed, since PostgreSQL
            // text cannot hold NUL. Example: "a\r\nb\tc" is stored as "a\nbc".
            var hand1 = hand.HH.ToString().Replace("\r\n", "\n").Remove(charToRemove).Remove("\0");
            writer.Write(hand1, NpgsqlTypes.NpgsqlDbType.Text);
            writer.Write(bundle, NpgsqlTypes.NpgsqlDbType.Integer);
        }

        /// <summary>
        /// Builds the single-tab string that WriteIntoStream strips from each hand's text.
        /// </summary>
        static SaveHandLightServiceCopyIn()
        {
            char tabChar = '\t';
            charToRemove = tabChar.ToString();
        }
    }
}
