/*
 * Runs manual imports of hand histories and then builds statistics for them. The directory, file
 * and side-database commands each pass the same checks, then run a light import through
 * ImportHelper with a LightImportObserver. AfterLightImportAsync then either stops on cancellation
 * or goes on into BuildStatsAsync with the same token. BuildStatsAsync processes unbuilt hands and
 * then unbuilt tournament summaries. Every run stores a new token source in the static
 * _cancellationTokenSource, and StopCommand cancels it. When a run ends,
 * UpdateHandsAndPlayersState re-reads the database so the flags that drive the command CanExecute
 * checks match what is stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Extensions;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Localization;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Telemetry;
using Microsoft.ApplicationInsights.Extensibility;

namespace ZenreVex.Import
{
    public partial class ImportViewModel : ObservableObject
    {
        #region Fields

        /// <summary>
        /// When true, ImportPeriod stores and announces a new value without writing it to
        /// ConfigImport.
        /// </summary>
        private bool isRaiseEventsDisabled;
        /// <summary>
        /// Set only while ImportFromDirectoryExecute scans the chosen folder tree; every CanExecute
        /// predicate returns false while it is set.
        /// </summary>
        private bool _isUploading;

        // Fires at the start of a light import into an empty database
        public event Action FirstLightImportStarted = () => { };

        /// <summary>
        /// Raised by BeforeLightImport instead of FirstLightImportStarted when the database already
        /// holds data. Like the other events, it starts with an empty handler, so it can be invoked
        /// without a null check.
        /// </summary>
        public event Action NotFirstLightImportStarted = () => { };
        // Fires at the start of the stats building process
        public event Action BuildStatsAfterLightImportStarted = () => { };
        /// <summary>
        /// Raised only by BuildStatsCommandExecute, where stats are built with no light import
        /// before them.
        /// </summary>
        public event Action BuildStatsWithoutLightImportStarted = () => { };

        /// <summary>
        /// Static, so one source is shared by all instances. Each command assigns a fresh source
        /// just before its run, and the StopCommand lambda reads the field when it runs, so it
        /// cancels the latest run. It is null until the first run, which CanStopExecute checks.
        /// </summary>
        public static CancellationTokenSource _cancellationTokenSource;

        private ProgressViewModel _buildStatsProgress;
        private ProgressViewModel lightImportProgress;
        private bool isStatsBuilt;
        /// <summary>
        /// Backing field for IsDatabaseEmpty; its setter also manages event subscriptions.
        /// </summary>
        private bool isPdiEmpty;
        private bool isImporting;
        private bool hasStats;
        private bool isImportCompleted;
        private string lightImportProgressResult;
        private string buildStatsProgressResult;
        private bool isStopped;
        private bool _isLightImporting;
        private bool _isBuildingStatistics;
        private bool allowStopCommand;
        private string importPeriod;
        /// <summary>
        /// Period labels indexed by month count; ImportPeriod stores the chosen label's index as
        /// LastMonthsToImport.
        /// </summary>
        private List<string> _availableImportPeriods;

        #endregion

        /// <summary>
        /// Joins LastRoot and its count-dependent suffix, a space, the number, a space, and
        /// lower-cased MonthRoot with its own count-dependent suffix. LanguageHelper picks each
        /// suffix from the count and the configured language, so inflected languages get matching
        /// endings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetImportPeriodName(int monthsCount)
        {
            return string.Format("{0}{1} {2} {3}{4}", Properties.Common.LastRoot,
                LanguageHelper.GetNumericSuffix(monthsCount, NumericStringKeys.Last, ConfigLanguage.I.Language),
                monthsCount, Properties.Common.MonthRoot.ToLower(),
                LanguageHelper.GetNumericSuffix(monthsCount, NumericStringKeys.Months, ConfigLanguage.I.Language));
        }

        #region Properties

        /// <summary>
        /// Replaced with a new ProgressViewModel at the start of each stats build; the change
        /// notification makes bound views switch to the new observer.
        /// </summary>
        public ProgressViewModel BuildStatsProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _buildStatsProgress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _buildStatsProgress = value;
                RaisePropertyChanged(nameof(BuildStatsProgress));
            }
        }

        /// <summary>
        /// Replaced with a new ProgressViewModel in BeforeLightImport for each light import.
        /// </summary>
        public ProgressViewModel LightImportProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lightImportProgress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lightImportProgress = value;
                RaisePropertyChanged(nameof(LightImportProgress));
            }
        }

        public bool IsStatsBuilt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isStatsBuilt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isStatsBuilt = value;
                RaisePropertyChanged(nameof(IsStatsBuilt));
            }
        }

        /// <summary>
        /// While the database is empty, this listens for auto-imported hands and summaries, so the
        /// first one clears the empty state. The early return on an unchanged value keeps Subscribe
        /// and Unsubscribe paired, so a handler is never added twice.
        /// </summary>
        public bool IsDatabaseEmpty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isPdiEmpty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (isPdiEmpty == value)
                    return;

                isPdiEmpty = value;
                if (value)
                {
                    EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnAutoHandsImported);
                    EventAggregator.GetEvent<TournamentSummaryAutoImported>().Subscribe(OnAutoSummariesImported);
                }
                else
                {
                    EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(OnAutoHandsImported);
                    EventAggregator.GetEvent<TournamentSummaryAutoImported>().Unsubscribe(OnAutoSummariesImported);
                }

                RaisePropertyChanged(nameof(IsDatabaseEmpty));
            }
        }

        /// <summary>
        /// Setting IsDatabaseEmpty to false unsubscribes both auto-import handlers, so this runs
        /// once per empty period. It also sets HasBuiltStatistics, which lets ClearStatsCommand
        /// enable without a full database refresh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoHandsImported(Hand hand)
        {
            IsDatabaseEmpty = false;
            HasBuiltStatistics = true;
        }

        /// <summary>
        /// Same effect as OnAutoHandsImported, triggered by an auto-imported tournament summary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoSummariesImported(TournamentSummaryParseData tournamentSummary)
        {
            IsDatabaseEmpty = false;
            HasBuiltStatistics = true;
        }

        /// <summary>
        /// True from ResetImportButtonsProperties until the run finishes or stops. It disables
        /// clear and build-stats and enables Stop.
        /// </summary>
        public bool IsImporting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isImporting; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isImporting = value;
                RaisePropertyChanged(nameof(IsImporting));
            }
        }

        /// <summary>
        /// Enables ClearStatsCommand when true. UpdateHandsAndPlayersState recomputes it from built
        /// hands or summaries.
        /// </summary>
        public bool HasBuiltStatistics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hasStats; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hasStats = value;
                RaisePropertyChanged(nameof(HasBuiltStatistics));
            }
        }

        /// <summary>
        /// Set when a stats build ends without cancellation. UpdateHandsAndPlayersState clears it
        /// again if any unbuilt data remains.
        /// </summary>
        public bool IsImportCompleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isImportCompleted; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isImportCompleted = value;
                RaisePropertyChanged(nameof(IsImportCompleted));
            }
        }

        public string LightImportProgressResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lightImportProgressResult; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lightImportProgressResult = value;
                RaisePropertyChanged(nameof(LightImportProgressResult));
            }
        }

        public string BuildStatsProgressResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return buildStatsProgressResult; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                buildStatsProgressResult = value;
                RaisePropertyChanged(nameof(BuildStatsProgressResult));
            }
        }

        /// <summary>
        /// Set when a run is cancelled; ResetImportButtonsProperties clears it at the next start.
        /// </summary>
        public bool IsStopped
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isStopped; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isStopped = value;
                RaisePropertyChanged(nameof(IsStopped));
            }
        }

        public bool IsLightImporting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isLightImporting; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isLightImporting = value;
                RaisePropertyChanged(nameof(IsLightImporting));
            }
        }

        public bool IsBuildingStatistics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isBuildingStatistics; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isBuildingStatistics = value;
                RaisePropertyChanged(nameof(IsBuildingStatistics));
            }
        }

        /// <summary>
        /// Cleared in BuildStatsAsync while it counts hands for a date-limited build, so Stop is
        /// unavailable during that count.
        /// </summary>
        public bool AllowStopCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return allowStopCommand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                allowStopCommand = value;
                RaisePropertyChanged(nameof(AllowStopCommand));
            }
        }

        /// <summary>
        /// The stored value is the label's index in AvailableImportPeriods. MinDatePlayedToImport
        /// reads that index as a month count, so position i must hold the label for i months, and
        /// position 0 means no date limit.
        /// </summary>
        public string ImportPeriod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return importPeriod; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Saves only on a real change, and not while isRaiseEventsDisabled is set; the
                // field and notification update either way.
                if (value != importPeriod && !isRaiseEventsDisabled)
                {
                    ConfigImport.I.LastMonthsToImport = AvailableImportPeriods.IndexOf(value);
                    ConfigImport.I.Save();
                }

                importPeriod = value;
                RaisePropertyChanged(nameof(ImportPeriod));
            }
        }

        /// <summary>
        /// Zero months gives DateTime.MinValue, which BuildStatsAsync treats as "no filter". For
        /// example, 3 gives the current time minus three months. It is recomputed on each read, so
        /// each command fixes the cutoff when it starts.
        /// </summary>
        public DateTime MinDatePlayedToImport => ConfigImport.I.LastMonthsToImport == 0
            ? DateTime.MinValue
            : DateTime.Now.AddMonths(-ConfigImport.I.LastMonthsToImport);

        /// <summary>
        /// Raises no change notification, so the list should be assigned before views bind to it.
        /// </summary>
        public List<string> AvailableImportPeriods
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _availableImportPeriods; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _availableImportPeriods = value; }
        }

        /// <summary>
        /// Every command except ImportFromSideDatabaseCommand is null until this runs. The Stop
        /// lambda dereferences the static source only when executed, and CanStopExecute has already
        /// checked it for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeCommands()
        {
            ImportFromDirectoryCommand = new RelayCommand(ImportFromDirectoryExecute, CanImportFromDirectoryExecute);
            ImportFromFilesCommand = new RelayCommand(ImportFromFilesExecute, CanImportFromFilesExecute);
            BuildStatsCommand = new RelayCommand(BuildStatsCommandExecute, CanBuildStatsExecute);
            ClearStatsCommand = new RelayCommand(ClearStatsExecute, CanClearStatsExecute);
            StopCommand = new RelayCommand(() => _cancellationTokenSource.Cancel(), CanStopExecute);
        }

        public ICommand ImportFromDirectoryCommand { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        public ICommand ImportFromFilesCommand { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
      
        /// <summary>
        /// Unlike the other commands, this builds a new RelayCommand on every read.
        /// </summary>
        public ICommand ImportFromSideDatabaseCommand => new RelayCommand(ImportFromSideDatabaseExecute, CanImportFromSideDatabaseExecute);
        public ICommand BuildStatsCommand { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        public ICommand ClearStatsCommand { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }
        public ICommand StopCommand{ [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        #endregion

        /// <summary>
        /// The checks run before any picker opens, so declining a warning never shows the folder
        /// dialog. The order is profiles dialog, then hand history consistency, then player stats
        /// consistency.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromDirectoryExecute()
        {
            if (!ImportProfilesDialogService.ShowDialogIfRequired())
                return;
            if (!ImportIsStartedWithResultWarning())
                return;

            if (!IsPlayersPdiConsistent())
                return;

            // The chooser runs through Task.Factory.StartNew; a null result means no folder was
            // chosen.
            string dir = await Task.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseDirectory());

            if (dir == null)
                return;

            string[] files = null;
            bool hasSupportedFiles = false;
        
            // Recursively lists every file and stops at the first supported hand history format.
            // Any failure is logged and leaves hasSupportedFiles false, so no import starts.
            try
            {
                _isUploading = true;

                files = await Task.Run(() => Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                hasSupportedFiles = await Task.Run(() => files.Any(HhFileFormatHelper.HasSupportedHhFileFormat));
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogException("in ImportViewModel.ImportFromDirectoryExecute", ex);
            }
            finally
            {
                // Cleared in finally so a failed scan cannot leave every command disabled.
                _isUploading = false;
            }

            if (!hasSupportedFiles)
                return;

            // The scanned list is passed on, so ParseAndEvaluateHands does not list the folder
            // again; the new token source is stored before the import begins.
            await ParseAndEvaluateHands(dir, (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport, files);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromFilesExecute()
        {
            if (!ImportProfilesDialogService.ShowDialogIfRequired())
                return;

            if (!ImportIsStartedWithResultWarning())
                return;

            if (!IsPlayersPdiConsistent())
                return;

            var files = await Task.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseFiles(true));

            // A cancelled or empty selection ends the command before any import state changes.
            if (files == null || !files.Any())
                return;

            await ImportLightFromFilesAsync(files.WithHandHistoryFilesExtensions(), (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
        }

        /// <summary>
        /// Same checks as the other imports, merged into one condition. Then a database dialog
        /// opens, preset with the saved side connection or a new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromSideDatabaseExecute()
        {
            if (!ImportProfilesDialogService.ShowDialogIfRequired())
                return;

            if (!ImportIsStartedWithResultWarning() || !IsPlayersPdiConsistent())
                return;

            DatabaseDialogResult databaseSelectionResult = Workflow.Get<IDatabaseDialogService>()
                .ShowDialog(ConfigAutoImport.I.SideServerConnection ?? new ServerConnection(), DatabaseTypesHelper.AllDatabaseTypes, filter: new DatabaseFilterImport());

            // A null result, a missing connection or a blank database name all abort without
            // starting an import.
            if (databaseSelectionResult == null || databaseSelectionResult.ServerConnection == null)
                return;

            if (string.IsNullOrWhiteSpace(databaseSelectionResult.DatabaseName))
                return;
           
            await ImportLightFromSideDatabaseAsync(databaseSelectionResult.ServerConnection,
                databaseSelectionResult.DatabaseName, MinDatePlayedToImport, (_cancellationTokenSource = new CancellationTokenSource()).Token);
        }

        /// <summary>
        /// Builds stats for hands already in the database with no light import; the period filter
        /// comes from MinDatePlayedToImport.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void BuildStatsCommandExecute()
        {
            if (!ImportProfilesDialogService.ShowDialogIfRequired())
                return;

            if (!ImportIsStartedWithResultWarning() || !IsPlayersPdiConsistent())
                return;

            BuildStatsWithoutLightImportStarted();

            await BuildStatsAsync((_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
        }

        /// <summary>
        /// Returns true at once when the hand history is marked consistent. An empty database sets
        /// that flag and proceeds without asking. Otherwise the user is warned, and only Yes
        /// continues; No and Cancel both abort.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ImportIsStartedWithResultWarning()
        {
            if (DatabaseService.IsHandHistoryConstistent)
                return true;

            if (DatabaseService.IsDatabaseEmpty())
            {
                DatabaseService.IsHandHistoryConstistent = true;
                return true;
            }

            return Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.LighImportConsistencyWarning, false) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// If the players flag is not set and built hands exist, the user must answer Yes to
        /// continue, and the flag stays unset, so the question returns next time. With no built
        /// hands, the flag is set and no question is asked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPlayersPdiConsistent()
        {
            if (!DatabaseService.IsPlayersPdiConsistent)
            {
                var unbuiltHandsProvider = new UnbuiltHandsProvider();

                if (unbuiltHandsProvider.HasBuiltHands())
                {
                    if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.BuildStatsConsistencyError, true) != MessageBoxResult.Yes)
                        return false;
                }
                else
                {
                    DatabaseService.IsPlayersPdiConsistent = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the directory to config before importing. When the supplied list yields null,
        /// files are gathered from the directory by HandsFromFilesProvider.GetHhFiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ParseAndEvaluateHands(string directory, CancellationToken cancellationToken, DateTime minDatePlayed, string[] files = null)
        {
            ConfigImport.I.LastImportDirectory = directory;
            ConfigImport.I.Save();

            await ImportLightFromFilesAsync(files.WithHandHistoryFilesExtensions() ?? HandsFromFilesProvider.GetHhFiles(directory), cancellationToken, minDatePlayed);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread before any await, so WaitLoadingPlayers holds
        /// that thread until player base stats are loaded. The first or not-first event is chosen
        /// from IsDatabaseEmpty before the import can change it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeforeLightImport(LightImportObserver observer)
        {
            if (IsDatabaseEmpty)
                FirstLightImportStarted();
            else
                NotFirstLightImportStarted();

            EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
            IsLightImporting = true;
            ResetImportButtonsProperties();

            // The progress view model is bound to the observer before OnPreviewStarted, so the
            // view shows the preview and the progressless loading phase.
            LightImportProgress = new ProgressViewModel(observer);

            observer.OnPreviewStarted();
            observer.PerformingProgresslessOperation = true;
            observer.CurrentOperationDescription = Properties.MainWindow.LoadingPlayersBaseStats;

            observer.OnOperationChanged();
            Workflow.Get<Database.PlayersBaseStatsRepository>().WaitLoadingPlayers();
            // After players load, the description switches to loading hand histories and OnStarted
            // begins the timed phase.
            observer.CurrentOperationDescription = Properties.MainWindow.LoadingHandHistoriesIntoDb;
            observer.OnOperationChanged();
            observer.OnStarted();
        }
        
        /// <summary>
        /// Creating the side tracker service and reading its hands both happen on worker tasks.
        /// GetAllHands receives the period cutoff, and the telemetry event records which side
        /// tracker was used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ImportLightFromSideDatabaseAsync(ServerConnection sc, string databaseName, DateTime minDatePlayed, CancellationToken cancellationToken)
        {
            var lightImportObserver = new LightImportObserver();

            BeforeLightImport(lightImportObserver);

            ISideTrackerService iSideTrackerDbService = null;

            await Task.Factory.StartNew(() =>
            {
                iSideTrackerDbService = SideTrackersHelper.GetSideTrackerService(sc, databaseName);
            });

            Telemetric.Main.TrackEvent(TeleEvents.ImportFromSideDatabaseStarted, new Dictionary<string, string>{ {TeleProperties.SideTrackerDatabase, SideTrackersHelper.GetSideTracker(iSideTrackerDbService)}});

            await Task.Factory.StartNew(() => ImportHelper.ImportLightFromHh(iSideTrackerDbService.GetAllHands(minDatePlayed), cancellationToken, lightImportObserver, minDatePlayed));

            await AfterLightImportAsync(lightImportObserver, cancellationToken, minDatePlayed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ImportLightFromFilesAsync(IEnumerable<string> files, CancellationToken cancellationToken, DateTime minDatePlayed)
        {
            // A null list is logged and returns before BeforeLightImport, so no progress or flags
            // change.
            if (files == null)
            {
                LogSessions.Import.LogErrorUnqiue("files == null in ImportLightFromFilesAsync");
                return;
            }

            var lightImportObserver = new LightImportObserver();

            BeforeLightImport(lightImportObserver);

            // Counted on a worker task because the sequence may be lazy and costly to enumerate;
            // the count switches the observer to determinate progress.
            var count = await Task.Run(() => files.Count());

            lightImportObserver.FilesToImportCount = count;
            lightImportObserver.PerformingProgresslessOperation = false;

            // The same sequence is enumerated again here by ImportHelper.ImportLightFromFiles with
            // the token and cutoff.
            await Task.Factory.StartNew(() => ImportHelper.ImportLightFromFiles(files, cancellationToken, lightImportObserver, minDatePlayed));

            await AfterLightImportAsync(lightImportObserver, cancellationToken, minDatePlayed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task AfterLightImportAsync(LightImportObserver lightImportObserver, CancellationToken cancellationToken, DateTime minDatePlayed)
        {
            // The escaped colons in the format give elapsed time as hh:mm:ss, for example
            // 00:05:12.
            LightImportProgressResult = $"{Properties.MainWindow.LoadingHandHistories}: {lightImportObserver.ProgressDetails}, {lightImportObserver.ElapsedTime:hh\\:mm\\:ss}";

            IsLightImporting = false;

            // After a cancel, the stats phase is skipped. The build result is cleared, flags are
            // reset, state is re-read and commands are re-queried. ManualImportStopped is
            // published from an un-awaited worker task.
            if (cancellationToken.IsCancellationRequested)
            {
                BuildStatsProgressResult = null;
                IsStopped = true;
                IsImporting = false;

                UpdateHandsAndPlayersState();
                CommandManager.InvalidateRequerySuggested();

                Task.Factory.StartNew(() => EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
                return;
            }

            // Passes on the same token, so one Stop press can cancel either phase.
            BuildStatsAfterLightImportStarted();

            await BuildStatsAsync(cancellationToken, minDatePlayed);
        }

        /// <summary>
        /// Prepares flags for a new run; called by both BeforeLightImport and BuildStatsAsync.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetImportButtonsProperties()
        {
            IsImporting = true;
            IsStopped = false;
            IsImportCompleted = false;
        }

        /// <summary>
        /// Only Yes clears; No and Cancel leave the statistics alone. The refresh afterwards
        /// recomputes IsStatsBuilt and HasBuiltStatistics so the command states follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearStatsExecute()
        {
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.MainWindow.AreYouSureClearStats, false) != MessageBoxResult.Yes)
                return;

            UnbuiltHandsProvider.ClearAllStatistics();

            UpdateHandsAndPlayersState();
        }

        /// <summary>
        /// Builds statistics for the unbuilt hands and tournament summaries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task BuildStatsAsync(CancellationToken cancellationToken, DateTime minDatePlayed)
        {
            // Declared outside try so the finally block can dispose it even if setup fails
            // partway.
            BuildStatsWorkerObserver observer = null;

            try
            {
                EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
                ResetImportButtonsProperties();
                IsBuildingStatistics = true;

                var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
                var unbuiltTournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

                observer = new BuildStatsWorkerObserver();
                BuildStatsProgress = new ProgressViewModel(observer);

                observer.OnPreviewStarted();
                observer.PerformingProgresslessOperation = true;

                // A date filter needs a counting query, and Stop is turned off while it runs.
                // Without a filter, every unbuilt hand is counted and AllowStopCommand is left as
                // it was.
                if (minDatePlayed != DateTime.MinValue)
                {
                    observer.CurrentOperationDescription = Properties.MainWindow.CountingHandsUpToDate;
                    AllowStopCommand = false;
                    observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount(minDatePlayed));
                    AllowStopCommand = true;
                }
                else
                {
                    observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount());
                }

                observer.PerformingProgresslessOperation = false;
                observer.CurrentOperationDescription = Properties.MainWindow.BuildStatsOperationDescription;

                // The progressless "preparing database" state stays until FirstItemHandled fires
                // for the first processed hand. The handler then switches to determinate progress
                // with the build description.
                observer.PerformingProgresslessOperation = true;
                observer.CurrentOperationDescription = Properties.MainWindow.PreparingDatabase;
                observer.FirstItemHandled += () =>
                {
                    observer.PerformingProgresslessOperation = false;
                    observer.CurrentOperationDescription = Properties.MainWindow.BuildStatsOperationDescription;
                };

                // Runs on a worker task. Hands come from the date-filtered query unless
                // minDatePlayed is DateTime.MinValue.
                await
                    Task.Factory.StartNew(
                        () =>
                            ImportHelper.BuildStats(
                                minDatePlayed == DateTime.MinValue ? unbuiltHandsProvider.GetUnbuiltHands() : unbuiltHandsProvider.GetUnbuiltHands(minDatePlayed),
                                cancellationToken, observer));

                // Summaries are processed only when the hand phase was not cancelled and some
                // summary is unbuilt. The observer is restarted so this phase has its own
                // progress.
                if (!cancellationToken.IsCancellationRequested && unbuiltTournamentSummariesProvider.HasAnyUnbuiltSummaries())
                {
                    observer.OnPreviewStarted();
                    observer.OnStarted();
                    observer.CurrentOperationDescription = Properties.MainWindow.ProcessingTournamentSummaries;

                    // Applies the same cutoff to summaries by StartDate, and skips the filter when
                    // minDatePlayed is DateTime.MinValue.
                    await Task.Run(() => TournamentSummariesImportHelper.ImportSummaries(unbuiltTournamentSummariesProvider.GetUnbuiltSummaries().Where(x =>
                        minDatePlayed == DateTime.MinValue || x.Data.StartDate >= minDatePlayed), cancellationToken, observer));

                    observer.OnCompleted();
                }

                // Exactly one of IsStopped or IsImportCompleted is set, depending on the token.
                if (cancellationToken.IsCancellationRequested)
                    IsStopped = true;
                else
                    IsImportCompleted = true;

                // The speed is rounded to a whole number of hands per second, and elapsed time
                // uses the same hh:mm:ss format as the light import.
                BuildStatsProgressResult = $"{Properties.MainWindow.BuildingStatistics}: {observer.HandsProcessedCount} {Properties.MainWindow.Hands}, {observer.Speed.Rounded(0)} {Properties.MainWindow.HandsPerSecond}, {observer.ElapsedTime:hh\\:mm\\:ss}";

                // The summary line is added only when at least one tournament summary was built.
                if (observer.TournamentSummariesBuilt > 0)
                    BuildStatsProgressResult += string.Format("\n{0} {1}", observer.TournamentSummariesBuilt, Properties.MainWindow.TournamentSummariesProcessed);

                // Clears the running flags before re-reading state, so the CanExecute predicates
                // see finished values when the command requery runs.
                IsBuildingStatistics = false;
                IsImporting = false;
                UpdateHandsAndPlayersState();

                CommandManager.InvalidateRequerySuggested();

                Task.Factory.StartNew(() => EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
            }
            finally
            {
                // The null check covers an exception thrown before the observer was created.
                if (observer != null)
                {
                    observer.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanImportFromDirectoryExecute()
        {
            return !_isUploading;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanImportFromFilesExecute()
        {
            return !_isUploading;
        }

        /// <summary>
        /// Clearing needs an idle view model, existing built statistics and a non-empty database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanClearStatsExecute()
        {
            return !IsImporting && HasBuiltStatistics && !IsDatabaseEmpty && !_isUploading;
        }

        /// <summary>
        /// Building is offered only when data exists, something is still unbuilt, and no import or
        /// scan is running.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanBuildStatsExecute()
        {
            return !IsDatabaseEmpty && !IsStatsBuilt && !IsImporting && !_isUploading;
        }

        /// <summary>
        /// Stop needs a running import, permission from AllowStopCommand, an existing token source
        /// and no folder scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanStopExecute()
        {
            return IsImporting && AllowStopCommand && _cancellationTokenSource != null && !_isUploading;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanImportFromSideDatabaseExecute()
        {
            return !_isUploading;
        }

        /// <summary>
        /// Refreshes IsStatsBuilt, IsDatabaseEmpty
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateHandsAndPlayersState()
        {
            // Assigning IsDatabaseEmpty through its property also subscribes or unsubscribes the
            // auto-import handlers.
            IUnbuiltHandsProvider unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
            UnbuiltTournamentSummariesProvider tournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

            IsDatabaseEmpty = DatabaseService.IsDatabaseEmpty();
            // True only for a non-empty database with no unbuilt hands and no unbuilt summaries.
            IsStatsBuilt = !IsDatabaseEmpty && !unbuiltHandsProvider.HasUnbuiltHands() && !tournamentSummariesProvider.HasAnyUnbuiltSummaries();
            HasBuiltStatistics = unbuiltHandsProvider.HasBuiltHands() || tournamentSummariesProvider.HasAnyBuiltSummary();

            // A completed run stays marked complete only if everything is built. For example, a
            // three-month build that leaves older hands unbuilt makes IsStatsBuilt false, so
            // IsImportCompleted is cleared.
            if (IsImportCompleted)
                IsImportCompleted = IsStatsBuilt;
        }
    }
}
