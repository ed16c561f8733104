/*
 * Imports poker hand histories automatically, either from files in the configured auto-import
 * folders or by polling a side tracker database, and archives processed files. Start waits for the
 * player repositories to load and runs one import pass over existing files or the side tracker. It
 * then publishes the imported hand count and starts either a folder watcher with its monitor and
 * save timers or the side-tracker polling timer, plus the archive timer in both modes. Start,
 * Stop, Restart and every watcher or timer handler except the save-players one take the same lock,
 * so imports and archiving never overlap. A config change restarts the worker when it is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Import.AutoImport;
using ZenreVex.Telemetry;

namespace ZenreVex.Import
{
    public partial class AutoImportWorker : Worker
    {
        /// <summary>
        /// Side-tracker polling timer; Start starts it only in side-tracker mode, and its handler
        /// re-checks that mode before importing.
        /// </summary>
        private readonly Timer _checkHandsTimer;
        private readonly Timer _savePlayersTimer;
        private readonly Timer _archiveHandsTimer;
        private readonly Timer _monitorNewFilesTimer;
        /// <summary>
        /// Not readonly because each file-mode Start builds a new watcher, while Stop disposes the
        /// current one.
        /// </summary>
        private FilesWatcherQueued _autoImportFilesWatcher;
        private readonly AutoImportHelper _autoImportHelper;

        /// <summary>
        /// The C# lock is reentrant, which lets Restart hold it while calling Stop and Start, since
        /// both take it again.
        /// </summary>
        private readonly object _audoImportLocker = new object();
        /// <summary>
        /// Static, so the flag is shared by all instances of the worker rather than held per
        /// instance.
        /// </summary>
        private static bool _isStarted;
        /// <summary>
        /// True only while a batch from the folder watcher is being imported; it is reset in a
        /// finally block so an exception cannot leave it set.
        /// </summary>
        private bool _processingNewFilesFromMonitorFolder;

        public static bool IsStarted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isStarted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => _isStarted = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Start()
        {
            lock (_audoImportLocker)
            {
                LogSessions.AutoImport.EnterMethod("AutoImportWorker.Start");
                // Stays false for the whole start sequence, so a config change arriving meanwhile
                // does not trigger Restart; if any step throws, it is never set back to true.
                IsStarted = false;

                // Start must run on a non-STA thread; calling it from one throws before any
                // waiting or file work begins.
                if (ThreadHelper.IsSTAThread())
                    throw new InvalidOperationException("Can't start autoimport in STA thread");

                LogSessions.AutoImport.LogMessage("Auto Import started");
                LogSessions.AutoImport.LogString(nameof(ConfigAutoImport), JsonHelper.Serialize(ZenreVex.Config.ConfigAutoImport.I));
                Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();
                Workflow.Get<PlayersRepository>().WaitUntilLoaded();

                bool initialAutoImportCompleted = false;
                if (!ZenreVex.Config.ConfigAutoImport.I.EnableImportFromSideTracker)
                {
                    try
                    {
                        // Counts hand-history files recursively across existing folders, skipping
                        // files that contain temp data; missing folders are filtered out rather
                        // than throwing.
                        var filesInAutoImportFolder = ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders
                            .Where(Directory.Exists)
                            .Sum(x => Directory.GetFiles(x, "*", SearchOption.AllDirectories)
                                .Count(y => HandHistoryFilesHelper.HasHandHistoryFileExtension(y) && !AutoImportHelper.IsFileContainsTempData(y)));
                        // The threshold is strict: with 51 matching files the warning is shown and
                        // only fresh files are imported, while with exactly 50 every file is
                        // imported.
                        if (filesInAutoImportFolder > 50)
                        {
                            LogSessions.AutoImport.LogWarning("Too many files in auto import folders. Files count = " + filesInAutoImportFolder);
                            DispatcherHelper.InvokeIfNotSTA(() =>
                                {
                                    // The text is English when that language is selected and
                                    // Russian otherwise; only folders that exist and are non-empty
                                    // are listed.
                                    MessageBox.Show(ConfigLanguage.I.Language == Languages.English
                                        ? $"Too many files ({filesInAutoImportFolder} files) in auto import folders. \n"
                                          + "Please clear the following folders: \n" + (ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders
                                              .Where(x => !DirectoryHelper.NotExistOrEmpty(x))
                                              .AggregateToStr("\n"))
                                        : $"Слишком много файлов ({filesInAutoImportFolder} файлов) в папках авто импорта. \n"
                                        + "Пожалуйста, очистите следующие папки: \n" + (ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders
                                              .Where(x => !DirectoryHelper.NotExistOrEmpty(x))
                                              .AggregateToStr("\n")));
                                }, DispatcherPriority.Normal
                            );

                            initialAutoImportCompleted = true;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                }

                int autoImportedHandsCount = 0;
                // Side-tracker mode needs all three settings: the flag, a database name and a
                // service value; if any is missing, the file path is used instead.
                if (ZenreVex.Config.ConfigAutoImport.I.EnableImportFromSideTracker 
                    && ZenreVex.Config.ConfigAutoImport.I.SideDatabaseName != null
                    && ZenreVex.Config.ConfigAutoImport.I.SideTrackerService?.Value != null)
                {
                    autoImportedHandsCount = _autoImportHelper.ImportNewHandsFromSideTracker();
                }
                else
                {
                    // When there are too many files, only those fresh within FreshHandsPeriodMin
                    // are taken; for example, a value of 30 limits the pass to files from the last
                    // 30 minutes.
                    IEnumerable<string> filesToImport = initialAutoImportCompleted
                        ? _autoImportHelper.GetFreshFilesToAutoImport(TimeSpan.FromMinutes(ZenreVex.Config.ConfigAutoImport.I.FreshHandsPeriodMin))
                        : ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders.SelectMany(HandsFromFilesProvider.GetHhFilesExcludingTempData);
                    
                    foreach (string file in filesToImport.OrderBy(x => x, new AutoImportFilesSorter()))
                    {
                        try
                        {
                            // The stream stays open while the file is imported, so the same handle
                            // can be passed to ArchiveFile.
                            using (FileStream fileStream = OpenHandsFile(file, out FileShare openFileMode))
                            {
                                if (TournamentSummaryParseHelper.IsTournamentSummary(file.GetJustFileName()))
                                {
                                    TournamentSummaryParseData tournamentData = _autoImportHelper.ImportTournamentSummary(file);
                                    // Per-file messages are logged only in the full pass, not in
                                    // the fresh-files pass that follows the too-many-files
                                    // warning.
                                    if (tournamentData != null && !initialAutoImportCompleted)
                                        LogSessions.AutoImport.LogMessage($"Tournament #{tournamentData.TournamentId} auto imported from file {file}");
                                }
                                else
                                {
                                    var handsImportCount = _autoImportHelper.ImportNewHands(_autoImportHelper.GetHandsToImportFromFile(file));
                                    if (!initialAutoImportCompleted)
                                        LogSessions.AutoImport.LogMessage($"{handsImportCount} hands auto imported from {file}");
                                    autoImportedHandsCount += handsImportCount;
                                }

                                // Archiving here happens only after the too-many-files warning,
                                // and only when the file opened with FileShare.Read; the last
                                // argument is therefore always false on this line.
                                if (ZenreVex.Config.ConfigAutoImport.I.EnableArchive && initialAutoImportCompleted && openFileMode != FileShare.ReadWrite)
                                    _autoImportHelper.ArchiveFile(file, fileStream, !initialAutoImportCompleted);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing file is logged and skipped, so the remaining files are
                            // still imported.
                            LogSessions.AutoImport.LogException($"Failed to process file \"{file}\" while starting auto import", e);
                        }
                    }
                }

                // Runs only after the too-many-files warning, once the fresh-files pass has
                // finished.
                if(initialAutoImportCompleted)
                    _autoImportHelper.Arhive();

                LogSessions.AutoImport.LogMessage($"AutoImported {autoImportedHandsCount} fresh hands");

                // The count includes hands from every file in the pass, or the side-tracker result
                // in that mode.
                Workflow.EventAggregator.GetEvent<InitialAutoImportIterationCompleted>().Publish(autoImportedHandsCount);

                // This is the exact negation of the earlier side-tracker condition, so exactly one
                // of the two modes is set up.
                if (!ZenreVex.Config.ConfigAutoImport.I.EnableImportFromSideTracker
                    || ZenreVex.Config.ConfigAutoImport.I.SideDatabaseName == null
                    || ZenreVex.Config.ConfigAutoImport.I.SideTrackerService?.Value == null)
                {
                    // Only .txt and .xml changes are reported, and folders that do not exist yet
                    // are left to the monitor timer.
                    _autoImportFilesWatcher = new FilesWatcherQueued(ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists),
                        ZenreVex.Config.ConfigAutoImport.I.MonitorNewHandsIntervalMs, LogSessions.AutoImport, ".txt", ".xml");
                    _autoImportFilesWatcher.FilesChanged += OnAutoImportFilesChanged;
                    _autoImportFilesWatcher.Enabled = true;
                    // The monitor timer adds folders that are created after Start to the watcher.
                    _monitorNewFilesTimer.Start();
                    _savePlayersTimer.Start();
                }
                else
                {
                    _checkHandsTimer.Start();
                }
                // The archive timer runs in both modes.
                _archiveHandsTimer.Start();

                base.Start();
                IsStarted = true;
                LogSessions.AutoImport.LeaveMethod("AutoImportWorker.Start");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Stop()
        {
            LogSessions.AutoImport.EnterMethod("Stop");
            lock (_audoImportLocker)
            {
                LogSessions.AutoImport.LogMessage("Auto import stopped");

                _checkHandsTimer?.Stop();
                // The watcher is disposed rather than paused, because Start creates a new one.
                _autoImportFilesWatcher?.Dispose();
                _savePlayersTimer?.Stop();
                _archiveHandsTimer?.Stop();
                _monitorNewFilesTimer?.Stop();

                PsdCache psdCache = Workflow.Get<PsdCache>();
                // Pending player-stat changes from auto import are written out before the worker
                // stops.
                psdCache.FlushChangedByAutoImport();

                base.Stop();
                // Reset after base.Stop so that a later Start begins without a stop flag still
                // set.
                IsStopping = false;
                IsStarted = false;
            }
            LogSessions.AutoImport.LeaveMethod("Stop");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Restart()
        {
            LogSessions.AutoImport.EnterMethod("Restart");
            lock (_audoImportLocker)
            {
                Stop();
                Start();
            }
            LogSessions.AutoImport.LeaveMethod("Restart");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoImportFilesChanged(List<string> files)
        {
            // Shutdown is checked before the possibly long wait for the lock and checked again
            // after the lock is taken.
            if (ApplicationHelper.IsShuttingDown)
                return;
            LogSessions.AutoImport.EnterMethod("OnAutoImportFilesChanged");
            lock (_audoImportLocker)
            {
                if (ZenreVex.Common.ApplicationHelper.IsShuttingDown)
                    return;

                _processingNewFilesFromMonitorFolder = true;
                try
                {
                    // Files with temp data are dropped, and the rest are imported in
                    // AutoImportFilesSorter order; isArchivation is false, so hand files stay in
                    // place.
                    foreach (string file in ExcludeTempFiles(files).OrderBy(x => x, new AutoImportFilesSorter()))
                        ProcessHandsFile(file, false);
                }
                finally
                {
                    _processingNewFilesFromMonitorFolder = false;
                }
            }
            LogSessions.AutoImport.LeaveMethod("OnAutoImportFilesChanged");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessHandsFile(string file, bool isArchivation)
        {
            try
            {
                using (FileStream fileStream = OpenHandsFile(file, out FileShare openFileMode))
                {
                    if (TournamentSummaryParseHelper.IsTournamentSummary(file.GetJustFileName()))
                    {
                        _autoImportHelper.ImportTournamentSummary(file);
                        LogSessions.AutoImport.LogMessage("Autoimported tournament summary from " + file);

                        if(ApplicationHelper.IsShuttingDown)
                            return;

                        if (openFileMode != FileShare.ReadWrite)
                            _autoImportHelper.ArchiveFile(file, fileStream, true);
                    }
                    else
                    {
                        LogSessions.AutoImport.EnterMethod($"_autoImportHelper.ImportNewHands from {file}");
                        var handsCount = _autoImportHelper.ImportNewHands(_autoImportHelper.GetHandsToImportFromFile(file));
                        LogSessions.AutoImport.LeaveMethod($"_autoImportHelper.ImportNewHands {handsCount} hands imported from {file}");

                        if (isArchivation && !StopRequested && !ZenreVex.Common.ApplicationHelper.IsShuttingDown
                            && openFileMode != FileShare.ReadWrite)
                            _autoImportHelper.ArchiveFile(file, fileStream, true);
                    }
                }
            }
            catch (Exception e)
            {
                LogSessions.AutoImport.LogException($"Failed to auto import from file {file}", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FileStream OpenHandsFile(string file, out FileShare openedFileMode)
        {
            try
            {
                openedFileMode = FileShare.Read;
                return File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException)
            {
                openedFileMode = FileShare.ReadWrite;
                return File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> ExcludeTempFiles(List<string> files)
        {
            return files.Where(x => !AutoImportHelper.IsFileContainsTempData(x)).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckHandsTimerEllapsed()
        {
            if (ApplicationHelper.IsShuttingDown)
                return;

            LogSessions.AutoImport.EnterMethod("OnCheckHandsTimerEllapsed");
            lock (_audoImportLocker)
            {
                if (ApplicationHelper.IsShuttingDown)
                    return;
                // The side-tracker settings are re-checked on every tick, so a config change that
                // turns that mode off stops the import even before Restart runs.
                if (!StopRequested && ZenreVex.Config.ConfigAutoImport.I.EnableImportFromSideTracker
                    && ZenreVex.Config.ConfigAutoImport.I.SideDatabaseName != null
                    && ZenreVex.Config.ConfigAutoImport.I.SideTrackerService?.Value != null)
                {
                    _autoImportHelper.ImportNewHandsFromSideTracker();
                }
            }
            LogSessions.AutoImport.LeaveMethod("OnCheckHandsTimerEllapsed");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnArchiveFilesTimerEllapsed()
        {
            if (ApplicationHelper.IsShuttingDown)
                return;
            if (StopRequested)
                return;
            lock (_audoImportLocker)
            {
                // Picks files older than ArchiveHandsIntervalMs; for example, 600000 ms selects
                // files older than ten minutes. The sequence is turned into a list before any file
                // is processed.
                foreach (string file in _autoImportHelper.GetOldFilesToArchive(TimeSpan.FromMilliseconds(ConfigAutoImport.I.ArchiveHandsIntervalMs)).ToList())
                {
                    ProcessHandsFile(file, true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSavePlayersTimerEllapsed()
        {
            LogSessions.AutoImport.EnterMethod("OnSavePlayersTimerEllapsed");
            if (!StopRequested)
            {
                Workflow.Get<PsdCache>().FlushChangedByAutoImport();
                Workflow.Get<TournamentInfoRepository>().Save();
            }
            LogSessions.AutoImport.LeaveMethod("OnSavePlayersTimerEllapsed");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMonitorNewFilesTimerTick()
        {
            lock (_audoImportLocker)
            {
                if (ApplicationHelper.IsShuttingDown)
                    return;

                // Skips folders the watcher already monitors, so each new folder is added once.
                foreach (string directory in ZenreVex.Config.ConfigAutoImport.I.AutoImportFolders.Where(x => Directory.Exists(x) && !_autoImportFilesWatcher.IsDirectoryMonitored(x)))
                {
                    LogSessions.AutoImport.LogMessage($"ADD NEW DIRECTORY TO MONITOR: {directory}");
                    _autoImportFilesWatcher.AddDirectoryToMonitor(directory);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigAutoImportChanged()
        {
            LogSessions.AutoImport.EnterMethod("AutoImportHelper.OnConfigAutoImportChanged");

            if (IsStarted)
            {
                // On the main thread, Restart runs as a task, because Start waits on repositories
                // and refuses STA threads; on other threads it runs inline.
                if (DispatcherHelper.IsMainThread())
                    Task.Factory.StartNew(Restart);
                else
                    Restart();
            }

            // Records which side tracker is in use in telemetry whenever side-tracker import is
            // enabled with a service, whether or not the worker is started.
            if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService?.Value != null)
                Telemetric.SetContextProperty(TeleProperties.SideTrackerDatabase, SideTrackersHelper.GetSideTracker(ConfigAutoImport.I.SideTrackerService.Value));

            LogSessions.AutoImport.LeaveMethod("AutoImportHelper.OnConfigAutoImportChanged");
        }
    }
}
