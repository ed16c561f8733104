/*
 * Imports poker hand histories into the database from the configured auto-import folders, a
 * side-tracker service or a given directory, and also imports single tournament summaries and
 * archives auto-import files. File sources flow through GetHandsToImport and
 * GetHandsToImportFromFile into ImportNewHands(IEnumerable), which every hand path ends in; these
 * methods are lazy iterators, so files are read only as ImportNewHands consumes them. The static
 * AutoImportedHands set and IsAtLeastOneHandAutoImported flag are shared by all instances.
 * ImportNewHands updates player base stats, reg-helper caches, built-hand counts and the
 * database's played-date range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.CompositeEvents;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using static Common.Workflow;

namespace ZenreVex.Import
{
    public class AutoImportHelper
    {
        static AutoImportHelper()
        {
            // Resets the flag each time the auto-import config singleton changes;
            // AutoImportedHands is not cleared here.
            EventAggregator.GetEvent<SingletonChanged<ConfigAutoImport>>().Subscribe(a => IsAtLeastOneHandAutoImported = false);
            AutoImportedHands = new HashSet<long>();
        }

        public static HashSet<long> AutoImportedHands;
        public static bool IsAtLeastOneHandAutoImported;

        private readonly IRegHelper regHelper = Workflow.Get<IRegHelper>();
        private readonly PlayersBaseStatsRepository baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
        private readonly PsdCache psdCache = Workflow.Get<PsdCache>();

        public int ImportFreshHandsFromFolders(TimeSpan freshFilesMaxAge)
        {
            // No file is scanned until ImportNewHands starts enumerating the hands.
            return ImportNewHands(GetHandsToImport(GetFreshFilesToAutoImport(freshFilesMaxAge)));
        }

        public int ImportNewHandsFromSideTracker()
        {
            // Results of ParseLightOrCatch are passed through NotNull, so null results never reach
            // ImportNewHands.
            IEnumerable<HandLightParseResult> handsLight = ConfigAutoImport.I.SideTrackerService.Value.GetNewHands()
                .Select(x => ParseLightHelper.ParseLightOrCatch(x)).NotNull();

            return ImportNewHands(handsLight);
        }

        /// <summary>
        ///  Рекурсивно сканирует переданную в аргументе папку.
        /// Вычленяет из всех .txt-файлов покерные рукеи и записывает их в базу.
        /// Предотвращает повторное добавление в базу уже имеющихся руках.
        /// </summary>
        public int ImportNewHands(string directory)
        {
            // A missing directory returns 0 without opening a saver or touching the database.
            if (!Directory.Exists(directory))
                return 0;

            return ImportNewHands(GetHandsToImport(HandsFromFilesProvider.GetHhFilesExcludingTempData(directory)));
        }

        public int ImportNewHands(IEnumerable<HandLightParseResult> handsLight)
        {
            var buildHelper = new BuildStatsHelper(Workflow.Get<PsdCache>());
            int newHandsCount = 0;
            // handId starts at the current row count and goes up once per written hand, so with
            // 100 hands stored the first new hand gets IdInDatabase 101.
            int handId = DatabaseService.GetHandsCount();

            // Sentinels: any real date replaces them, and the checks after the loop use them to
            // detect a batch without dates.
            DateTime minDate = DateTime.MaxValue;
            DateTime maxDate = DateTime.MinValue;

            // The saver is disposed when the loop ends, before the stats and date bounds are
            // saved.
            using (var saver = new SaveHandLightServiceCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
            {
                // The filter runs per hand while the loop runs, and each written hand is added to
                // AutoImportedHands, so a game number repeated later in the same batch is also
                // skipped.
                foreach (var handLight in handsLight.NotNull().Where(x => !AutoImportedHands.Contains(x.GameNumber)
                    && !DatabaseService.DatabaseContainsHand(x.GameNumber, x.Room)))
                {
                    try
                    {
                        // Breaking still disposes the saver and runs the saving steps after the
                        // loop.
                        if (ApplicationHelper.IsShuttingDown)
                            break;

                        // The game number is recorded before anything that can throw, so a hand
                        // that fails later is not retried while the set holds it.
                        IsAtLeastOneHandAutoImported = true;
                        AutoImportedHands.Add(handLight.GameNumber);
                        saver.Write(handLight);

                        // DatePlayed is nullable; a lifted comparison with null is false, so a
                        // hand with no date leaves both bounds unchanged.
                        if (handLight.DatePlayed < minDate)
                            minDate = handLight.DatePlayed ?? DateTime.Now;

                        if (handLight.DatePlayed > maxDate)
                            maxDate = handLight.DatePlayed ?? DateTime.Now;

                        // Incremented even if Hand.FromHandHistory later yields null or throws,
                        // keeping handId in step with the rows the saver wrote.
                        handId++;

                        handLight.PlayersParseData.ForEach(x =>
                        {
                            baseStatsRepository.UpdateBaseStats(x, handLight.Room);

                            // Only when the helper resolves to a RegHelper is the player's
                            // nickname-room entry removed from its cache.
                            var cachedRegHelper = regHelper.Cast<RegHelper>();
                            if (cachedRegHelper != null)
                                cachedRegHelper.RemoveFromCache(x.Nickname.ToNicknameRoom(handLight.Room));
                        });

                        LogSessions.AutoImport.LogString(Level.Verbose, "Auto imported hh", handLight.HH.ToString());
                        LogSessions.AutoImport.IncCounter("Autoimoprted hhs");

                        // Built without a reg helper; a null result skips stats building and the
                        // event but keeps the row already written.
                        Hand hand = Hand.FromHandHistory(handLight.HH, iRegHelper: null, room: handLight.Room);

                        if (hand != null)
                        {
                            hand.IdInDatabase = handId;

                            LogSessions.AutoImport.LogMessage("Entry1 #" + hand.GameNumber);

                            buildHelper.HandleHand(hand, true, true);

                            UnbuiltHandsProvider.IncreamentBuiltHandsCount(1);

                            LogSessions.AutoImport.IncCounter("Autoimported hands");

                            EventAggregator.GetEvent<HandAutoImported>().Publish(hand);
                            // Counts only hands that were written and also built into a Hand, so
                            // it can be lower than the number of rows written.
                            newHandsCount++;
                        }
                    }
                    catch (HandProcessingException)
                    {
                    }
                    catch (HandParsingException)
                    { }
                    catch (DataFatalException)
                    { throw; }
                    catch (Exception ex)
                    {
                        // Processing and parsing errors skip the hand silently, and other errors
                        // are logged before the loop continues; DataFatalException leaves the
                        // method, so the steps after the loop do not run.
                        LogSessions.AutoImport.LogExceptionUnique("in AutoImportHelper.ImportNewHands()", ex, null, Level.Warning);
                    }
                }
            }

            // Runs once per batch, even when no hand was imported.
            buildHelper.SaveProgress();

            if (maxDate != DateTime.MinValue)
            {
                // The stored range is only widened, never narrowed.
                if (DatabaseService.MaxDatePlayed < maxDate)
                    DatabaseService.MaxDatePlayed = maxDate;
            }

            if (minDate != DateTime.MaxValue)
            {
                if (DatabaseService.MinDatePlayed > minDate)
                    DatabaseService.MinDatePlayed = minDate;
            }

            // Player stats and tournament info are saved once per batch, not per hand.
            baseStatsRepository.FlushChanges();
            Workflow.Get<TournamentInfoRepository>().Save();

            return newHandsCount;
        }

        public TournamentSummaryParseData ImportTournamentSummary(string filePath)
        {
            // Read errors are not caught here and reach the caller.
            string tsContent = File.ReadAllText(filePath);

            TournamentSummaryParseData summary = TournamentSummaryParseHelper.ParseOrCatch(tsContent, null);

            // A summary is a duplicate when its tournament id and room are already imported; a
            // null or duplicate summary is not saved.
            if (summary != null && !new TournamentSummaryDuplicatesService().IsImported(summary.TournamentId, summary.Room))
            {
                using (var saver = new SaveTournamentSummaryCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
                    saver.Write(new TournamentSummarySaveData(summary, tsContent));

                Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount(1);

                TournamentSummariesImportHelper.ImportSingleSummary(summary, true);

                EventAggregator.GetEvent<TournamentSummaryAutoImported>().Publish(summary);
            }

            // The parsed summary is returned whether or not it was newly imported.
            return summary;
        }

        /// <summary>
        /// Перемещает файлы с руками из папок, добавленных на автоимпорт, в папку автоархива.
        /// Папка автоархива, как и сами файлы с руками, бэкапятсяся вместе со всей БД.
        /// </summary>
        public void Arhive()
        {
            // Archiving is skipped when disabled, or when side-tracker import is enabled and a
            // service is configured.
            if (!ConfigAutoImport.I.EnableArchive || (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService != null))
            {
                return;
            }

            // Distinct drops repeated folder entries, and every file is archived, not only
            // hand-history files.
            ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists).Distinct()
                .SelectMany(x => Directory.GetFiles(x, "*", SearchOption.AllDirectories))
                .ForEach(x => new ArchiveService().ArchiveFile(x, ConfigAutoImport.I.ArchiveDirectory, null, false));
        }

        /// <summary>
        /// Same guard as Arhive, for a single file and an optional open stream that is passed
        /// through.
        /// </summary>
        public void ArchiveFile(string file, FileStream fs, bool toLog = true)
        {
            if (!ConfigAutoImport.I.EnableArchive || (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService != null))
            {
                return;
            }
            new ArchiveService().ArchiveFile(file, ConfigAutoImport.I.ArchiveDirectory, fs, toLog);
        }

        /// <summary>
        /// Возвращает все файлы, которые записаны в папках на автоимпорт.
        /// </summary>
        public IEnumerable<string> GetFilesToAutoImport()
        {
            // Folders are not de-duplicated, so a folder listed twice yields its files twice.
            return ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists)
                .SelectMany(HandsFromFilesProvider.GetHhFilesExcludingTempData);
        }

        /// <summary>
        /// Returns all files from auto-import folders that had modification date older that minAge.
        /// </summary>
        public IEnumerable<string> GetOldFilesToArchive(TimeSpan? minAge)
        {
            var now = DateTime.Now;

            foreach (var file in GetFilesToAutoImport())
            {
                var fileInfo = new FileInfo(file);
                // minAge is nullable; when it is null the comparison is false, so no file is
                // returned.
                if (now - fileInfo.LastWriteTime >= minAge)
                    yield return file;
            }
        }

        /// <summary>
        /// Returns all files from auto-import folders that had modification date earlier that maxPeriod.
        /// </summary>
        public IEnumerable<string> GetFreshFilesToAutoImport(TimeSpan? maxPeriod)
        {  
            var now = DateTime.Now;

            foreach (string file in GetFilesToAutoImport())
            {
                var fileInfo = new FileInfo(file);
                // A null maxPeriod returns nothing; a file dated in the future has a negative age
                // and is treated as fresh.
                if (now - fileInfo.LastWriteTime < maxPeriod)
                    yield return file;
            }    
        }

        public IEnumerable<HandLightParseResult> GetHandsToImport(IEnumerable<string> files)
        {
            return files.SelectMany(GetHandsToImportFromFile);
        }

        public IEnumerable<HandLightParseResult> GetHandsToImportFromFile(string file)
        {
            // Because this is an iterator, the checks run only when enumeration starts.
            if (IsFileContainsTempData(file))
                yield break;

            if (ImportedFilesService.IsFileImportedOrCatch(file, true))
                yield break;

            // The file is marked only after the caller has enumerated all its hands; if the caller
            // stops early, or the file yields no hands, it stays unmarked and is parsed again next
            // time.
            bool anyHandReturned = false;

            foreach (HandLightParseResult handLight in HandsFromFilesProvider.GetHandsLightFromFile(file))
            {
                yield return handLight;
                anyHandReturned = true;
            }

            if (anyHandReturned)
            {
                ImportedFilesService.MarkFileAsImported(file);
            }
        }

        public static bool IsFileContainsTempData(string file)
        {
            // A case-sensitive substring match that needs backslash separators.
            return file.Contains(@"\History\TempData\");
        }
    }
}
