/*
 * Backs the editor of a range research report. SetModel copies a stored RangeReport into bindable
 * properties and child dialogs, and GetModel writes them back. The build and rebuild commands
 * validate, save the report, and run RangeReportBuilder with a progress observer and a
 * cancellation token. They then save data and header inside a started task and show a summary
 * string and a new result view model. HasReportResult decides which of Build and Rebuild is
 * enabled, both need a game type and no running build, and choosing a custom popup clears the
 * custom filter and the other way round.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.CustomControls;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportViewModel : MultiEntityViewModel<RangeReport>, IReportLoadingObserver
    {
        /// <summary>
        /// Used to read the stored header in SetModel and to save the header after a popup change;
        /// CalculateReportAsync and DeleteReport instead fetch IRangeResearchDbService from
        /// Workflow at call time.
        /// </summary>
        private readonly IRangeResearchDbService _dbService;
        /// <summary>
        /// Token source of the latest build, read by Stop; each CalculateReportAsync replaces it,
        /// so Stop always cancels the most recent build.
        /// </summary>
        private CancellationTokenSource _cancellation;

        #region inner

        private List<Rooms> _availableRooms;
        /// <summary>
        /// True only while the built result is being saved; CanStop reads it to keep Stop disabled
        /// for that part of the build.
        /// </summary>
        private bool _isSaving;

        #endregion

        private List<PopupProfile> _availableProfiles;
        private List<ColorMarker> _availableColorMarkers;
        private List<GameTypeOption> _availableGameTypes;
        private List<PlayerAlias> _availableAliases;
        private PlayerAlias _selectedAlias;

        /// <summary>
        /// Fills the editor from a stored report and falls back where a reference is missing: game
        /// type and popup profile fall back to the first configured entry. A stored header, when
        /// present, restores the summary text and a result view model and marks the report as
        /// built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(RangeReport model)
        {
            base.SetModel(model);
            // Both child editors are created anew for every model, replacing earlier instances
            // together with anything attached to them.
            BaseStatsRange = new BaseStatsRangeViewModel(model.BaseStatsRange, true, null);
            Expression = new StatisticalExpressionViewModel(model.Expression, true, null) { ShouldBeBoolean = true };
            IsReg = model.IsReg;
            IsFish = model.IsFish;
            // Guid.Empty means no marker; an id with no match in the config also yields null here.
            ColorMarker = model.ColorMarkerId != Guid.Empty
                ? ConfigColorMarkers.I.ColorMarkers.FirstOrDefault(x => x.Id == model.ColorMarkerId)
                : null;
            GameType = model.GameTypeOptionId != 0 ? ConfigGameTypes.I.FindGameType(model.GameTypeOptionId) : null;
            // A zero id or an id FindGameType cannot resolve falls back to the first configured
            // game type, so HasGameType can pass; with no game types configured it stays null and
            // both build commands stay disabled.
            if (GameType == null)
            {
                GameType = ConfigGameTypes.I.GameTypes.FirstOrDefault();
            }

            // When GetEntity gives null the first repository profile is used, or null if the
            // repository holds none.
            PopupProfile = MultyEntityExtensions.GetEntity<PopupProfile>(model.PopupProfileId)
                           ?? Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault();
            // A null room becomes default(Rooms); GetModel maps that default back to null, so the
            // round trip keeps "no room".
            Room = model.Room.GetValueOrDefault();

            // A non-null header marks the report as built: HasReportResult becomes true, which
            // disables Build and enables Rebuild.
            var header = _dbService.GetReportHeader(model.Id);
            if (header != null)
            {
                // Custom filter or popup reports show players found and hands processed; other
                // reports show found/processed and loaded/found. Example: 12 found, 300 processed,
                // 10 loaded gives "12/300 <players found>, 10/12 <players loaded>".
                BuildProgressResult = header.Report.IsCustomFilterReport || header.Report.IsCustomPopupReport
                    ? string.Format("{0} {1}, {2} {3}", header.PlayersFound, Properties.RangeResearch.PlayersFound,
                        header.HandsProcessed, Properties.RangeResearch.HandsProcessed)
                    : string.Format("{0}/{1} {2}, {3}/{4} {5}", header.PlayersFound, header.PlayersProcessed,
                        Properties.RangeResearch.PlayersFound, header.PlayersLoaded, header.PlayersFound,
                        Properties.RangeResearch.PlayersLoaded);

                // default(DateTime) means no build date was stored, so the "built" line is left
                // off.
                if (header.DateBuilt != default(DateTime))
                {
                    BuildProgressResult += string.Format("\n{0} {1}", Properties.RangeResearch.Built, header.DateBuilt);
                }

                // the report built earlier: its result, whose data loads when shown (RangeReportResultViewModel.LoadAsync)
                HasReportResult = true;
                // The result wraps only the header; its Data is not set here.
                Result = new RangeReportResultViewModel(new RangeReportResult { Header = header });
            }

            // Alias id 0 means no alias, and SelectedAlias keeps whatever value it already had.
            if (model.AliasId != 0)
            {
                SelectedAlias = MultyEntityExtensions.GetEntity<PlayerAlias>(model.AliasId);
            }

            // The dialogs are rebuilt for each model and their change events wired to handlers
            // that clear the opposite dialog, keeping custom filter and custom popup apart.
            CustomFilterDialog = new CustomFilterDialogViewModel(model.CustomFilter)
            {
                EntityName = PropertiesHelper<Properties.Common>.GetValue("Stat")
            };
            CustomPopupDialog = new CustomPopupDialogViewModel(model.CustomPopup, new PopupHudEditor.PopupEditorService());
            CustomPopupDialog.SelectedEntityChanged += OnCustomPopupChanged;
            CustomFilterDialog.SelectedEntityChanged += OnCustomFilterChanged;
            // Each dialog is offered only while the other holds nothing, the same rule the two
            // change handlers apply to later changes.
            IsCustomFilterDialogAvailable = model.CustomPopup == null;
            IsCustomPopupDialogAvailable = model.CustomFilter == null;
        }

        /// <summary>
        /// Writes editor state into the given model after base.GetModel and returns that same
        /// instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override RangeReport GetModel(RangeReport model)
        {
            base.GetModel(model);
            // The blank marker that UpdateColorMarkers puts first has a null Color, so choosing it
            // stores Guid.Empty, which SetModel reads back as no marker.
            model.ColorMarkerId = ColorMarker != null && ColorMarker.Color != null ? ColorMarker.Id : Guid.Empty;
            model.BaseStatsRange = BaseStatsRange.GetModel();
            model.Expression = Expression.GetModel();
            model.IsReg = IsReg;
            model.IsFish = IsFish;
            // Needs GameType to be set; the build commands only run when HasGameType is true.
            model.GameTypeOptionId = GameType.Id;
            // default(Rooms) is stored as null, the inverse of GetValueOrDefault in SetModel.
            model.Room = Room != default(Rooms) ? Room : null;
            // 0 stands for no profile here and for no alias on the next line, matching the checks
            // in SetModel.
            model.PopupProfileId = PopupProfile?.Id ?? 0;
            model.AliasId = SelectedAlias?.Id ?? 0;
            model.CustomFilter = CustomFilterDialog.Entity;
            model.CustomPopup = CustomPopupDialog.Entity;
            return model;
        }

        public List<Rooms> AvailableRooms
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _availableRooms;
            [MethodImpl(MethodImplOptions.NoInlining)] set => _availableRooms = value;
        }

        #region available

        public List<PopupProfile> AvailableProfiles
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _availableProfiles;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _availableProfiles = value;
                RaisePropertyChanged(nameof(AvailableProfiles));
            }
        }

        public List<ColorMarker> AvailableColorMarkers
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _availableColorMarkers;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _availableColorMarkers = value;
                RaisePropertyChanged(nameof(AvailableColorMarkers));
            }
        }

        public List<GameTypeOption> AvailableGameTypes
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _availableGameTypes;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _availableGameTypes = value;
                RaisePropertyChanged(nameof(AvailableGameTypes));
            }
        }

        public List<PlayerAlias> AvailableAliases
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _availableAliases;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _availableAliases = value;
                RaisePropertyChanged(nameof(AvailableAliases));
            }
        }

        #endregion

        #region change model

        private bool _isNameInEditMode;

        public PlayerAlias SelectedAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _selectedAlias;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _selectedAlias = value;
                RaisePropertyChanged(nameof(SelectedAlias));
            }
        }

        public bool IsNameInEditMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isNameInEditMode;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isNameInEditMode = value;
                RaisePropertyChanged(nameof(IsNameInEditMode));
            }
        }

        private BaseStatsRangeViewModel _baseStatsRange;

        public BaseStatsRangeViewModel BaseStatsRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _baseStatsRange;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _baseStatsRange = value;
                RaisePropertyChanged(nameof(BaseStatsRange));
            }
        }

        private StatisticalExpressionViewModel _expression;

        public StatisticalExpressionViewModel Expression
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _expression;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _expression = value;
                RaisePropertyChanged(nameof(Expression));
            }
        }

        private bool _isFish;

        public bool IsFish
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isFish;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isFish = value;
                RaisePropertyChanged(nameof(IsFish));
            }
        }

        private bool _isReg;

        public bool IsReg
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isReg;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isReg = value;
                RaisePropertyChanged(nameof(IsReg));
            }
        }

        private ColorMarker _colorMarker;

        public ColorMarker ColorMarker
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _colorMarker;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _colorMarker = value;
                RaisePropertyChanged(nameof(ColorMarker));
            }
        }

        private GameTypeOption _gameType;

        public GameTypeOption GameType
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _gameType;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _gameType = value;
                RaisePropertyChanged(nameof(GameType));
            }
        }

        /// <summary>
        /// Shared guard of CanBuildReport and CanRebuildReport, so a build never reaches GetModel
        /// with a null GameType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasGameType()
        {
            return GameType != null;
        }

        #endregion

        #region build-actions

        private ProgressViewModel _buildProgress;

        public ProgressViewModel BuildProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _buildProgress;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _buildProgress = value;
                RaisePropertyChanged(nameof(BuildProgress));
            }
        }

        private bool _hasReportResult;

        public bool HasReportResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _hasReportResult;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _hasReportResult = value;
                RaisePropertyChanged(nameof(HasReportResult));
            }
        }

        private string _buildProgressResult;

        public string BuildProgressResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _buildProgressResult;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _buildProgressResult = value;
                RaisePropertyChanged(nameof(BuildProgressResult));
            }
        }

        /// <summary>
        /// A new RelayCommand is created on each read, with CanBuildReport deciding when it is
        /// enabled.
        /// </summary>
        public ICommand BuildReportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(BuildReport, CanBuildReport); }
        }

        /// <summary>
        /// Validates, saves the current editor state through GetModel().SaveEntity(), and builds
        /// from the saved report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void BuildReport()
        {
            if (ValidateBeforeBuild())
            {
                await CalculateReportAsync(GetModel().SaveEntity());
            }
        }

        /// <summary>
        /// Runs one full build: reset the summary, create an observer sized by the total player
        /// count, build with a fresh token, save data and header, then show the summary and select
        /// a new result view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task CalculateReportAsync(RangeReport report)
        {
            RangeReportResult reportResult;

            // Cleared first so no old summary or result flag shows while the new build runs.
            BuildProgressResult = null;
            HasReportResult = false;
            var playersCount = Workflow.Get<PlayersRepository>().PlayersCount;
            var observer = new RangeReportBuildObserver(playersCount);
            BuildProgress = new ProgressViewModel(observer);
            var builder = new RangeReportBuilder(observer);
            // Raises WPF's RequerySuggested so command states are checked again now that
            // BuildProgress and HasReportResult changed.
            CommandManager.InvalidateRequerySuggested();

            // The local variable keeps this build's token even if a later build replaces
            // _cancellation.
            var cancellation = new CancellationTokenSource();
            _cancellation = cancellation;
            var data = await builder.BuildReportAsync(report, cancellation.Token);

            // Data may be null; the header then records 0 players found and is still saved.
            reportResult = new RangeReportResult
            {
                Data = data,
                Header = new RangeReportResultHeader(report, data?.PlayersFound ?? 0, observer.PlayersProcessedWhileFinding,
                    observer.LoadedPlayers, observer.HandsProcessed, DateTime.Now)
            };
            // _isSaving brackets the save so CanStop keeps Stop disabled; the observer is told
            // when saving starts and ends.
            observer.OnSavingStarted();
            _isSaving = true;
            await Task.Factory.StartNew(() => Workflow.Get<IRangeResearchDbService>().SaveReport(reportResult));
            _isSaving = false;
            observer.OnSavingCompleted();

            // The report counts as built only when data came back; with null Data, Build stays
            // enabled and Rebuild disabled.
            HasReportResult = reportResult.Data != null;

            if (!report.IsCustomFilterReport && !report.IsCustomPopupReport)
            {
                // Example for a normal report: 10 loaded of 300 processed after 1 h 2 min 5 s
                // gives "10/300 <players found>, 01:02:05".
                BuildProgressResult = string.Format("{0}/{1} {2}, {3}", observer.LoadedPlayers,
                    observer.PlayersProcessedWhileFinding, Properties.RangeResearch.PlayersFound,
                    observer.ElapsedTime.ToString("hh\\:mm\\:ss"));
            }
            else
            {
                // Custom filter or popup reports show found players and processed hands instead,
                // matching the format SetModel uses for them.
                BuildProgressResult = string.Format("{0} {1}, {2} {3}", observer.FoundPlayers,
                    Properties.RangeResearch.PlayersFound, observer.HandsProcessed,
                    Properties.RangeResearch.HandsProcessed);
            }

            // Requeries commands again now that the build is finished and HasReportResult is set.
            CommandManager.InvalidateRequerySuggested();

            // Replaces any earlier result view model and marks the new one selected.
            Result = new RangeReportResultViewModel(reportResult);
            Result.IsSelected = true;
        }

        /// <summary>
        /// Build is only for a report without a result and Rebuild only for one with a result; both
        /// need a game type and no running build, and a null BuildProgress counts as idle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanBuildReport()
        {
            if (HasReportResult || !HasGameType())
            {
                return false;
            }

            return BuildProgress == null || !BuildProgress.IsWorking;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanRebuildReport()
        {
            if (!HasReportResult || !HasGameType())
            {
                return false;
            }

            return BuildProgress == null || !BuildProgress.IsWorking;
        }

        public ICommand RebuildReportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(RebuildReport, CanRebuildReport); }
        }

        /// <summary>
        /// The delete task is awaited before the model is saved and rebuilt, so the new result is
        /// not saved while the old one is still being removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void RebuildReport()
        {
            if (ValidateBeforeBuild())
            {
                await Task.Factory.StartNew(() => DeleteReport());
                await CalculateReportAsync(GetModel().SaveEntity());
            }
        }

        /// <summary>
        /// Stops a build when the database has no built hands and no custom filter or popup is
        /// chosen. A non-empty expression that is not yet verified is verified once here, and the
        /// build is refused with a message if it still fails. An empty or whitespace expression
        /// skips this check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateBeforeBuild()
        {
            if (!HasBuiltHands() && !ContainsStatsToBuild)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.EmptyDatabaseMsg);
                return false;
            }

            if (!string.IsNullOrWhiteSpace(Expression.Value) && !Expression.IsVerified)
            {
                Expression.VerifyCommand.Execute(null);
                if (!Expression.IsVerified)
                {
                    Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.VerifyExpressoinMsg);

                    return false;
                }
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasBuiltHands()
        {
            // Any built-hand count above zero passes.
            return DatabaseService.GetBuiltHandsCount() > 0;
        }

        public ICommand StopCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(Stop, CanStop); }
        }

        /// <summary>
        /// Cancels the token of the latest build; the builder got it through BuildReportAsync.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Stop()
        {
            _cancellation.Cancel();
        }

        /// <summary>
        /// Enabled only while progress reports work and no save is running; a null BuildProgress
        /// reads as not working.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanStop()
        {
            return (BuildProgress?.IsWorking ?? false) && !_isSaving;
        }

        #endregion

        public bool IsOpeningReport
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isOpeningReport;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isOpeningReport = value;
                RaisePropertyChanged(nameof(IsOpeningReport));
            }
        }

        #region report

        private Rooms _room;

        public Rooms Room
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _room;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _room = value;
                RaisePropertyChanged(nameof(Room));
            }
        }

        private PopupProfile _popupProfile;

        public PopupProfile PopupProfile
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _popupProfile;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _popupProfile = value;
                RaisePropertyChanged(nameof(PopupProfile));
            }
        }

        #endregion

        private bool _isOpeningReport;

        public double LoadReportProgressPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _loadReportProgressPercents;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _loadReportProgressPercents = value;
                RaisePropertyChanged(nameof(LoadReportProgressPercents));
            }
        }

        private double _loadReportProgressPercents;
        private RangeReportResultViewModel _result;

        public RangeReportResultViewModel Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _result;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }

        private bool _isReportTabSelected;

        public bool IsReportTabSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isReportTabSelected;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isReportTabSelected = value;
                RaisePropertyChanged(nameof(IsReportTabSelected));
            }
        }

        private CustomFilterDialogViewModel _customFilterDialog;

        public CustomFilterDialogViewModel CustomFilterDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _customFilterDialog;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _customFilterDialog = value;
                RaisePropertyChanged(nameof(CustomFilterDialog));
            }
        }

        private CustomPopupDialogViewModel _customPopupDialog;

        public CustomPopupDialogViewModel CustomPopupDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _customPopupDialog;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _customPopupDialog = value;
                RaisePropertyChanged(nameof(CustomPopupDialog));
            }
        }

        /// <summary>
        /// True when a custom popup or filter is chosen; such a report may be built even with no
        /// built hands.
        /// </summary>
        public bool ContainsStatsToBuild
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CustomPopupDialog.Entity != null || CustomFilterDialog.Entity != null; }
        }

        private bool _isCustomPopupDialogAvailable;

        public bool IsCustomPopupDialogAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isCustomPopupDialogAvailable;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isCustomPopupDialogAvailable = value;
                RaisePropertyChanged(nameof(IsCustomPopupDialogAvailable));
            }
        }

        private bool _isCustomFilterDialogAvailable;

        public bool IsCustomFilterDialogAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _isCustomFilterDialogAvailable;
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                _isCustomFilterDialogAvailable = value;
                RaisePropertyChanged(nameof(IsCustomFilterDialogAvailable));
            }
        }

        /// <summary>
        /// Copies the configured markers and puts a blank one with null Color first to stand for no
        /// marker; a current selection is kept, otherwise the blank one is chosen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateColorMarkers()
        {
            AvailableColorMarkers = ConfigColorMarkers.I.ColorMarkers.ToList();
            AvailableColorMarkers.Insert(0, new ColorMarker { Color = null });
            ColorMarker = ColorMarker ?? AvailableColorMarkers.First();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateProfiles()
        {
            // Reloads the profile list from the repository.
            AvailableProfiles = Workflow.Get<Repository<PopupProfile>>().ListObjects;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAliases()
        {
            // A null entry is put first to offer "no alias"; Union also drops duplicate aliases
            // under their default equality.
            AvailableAliases = new List<PlayerAlias> { null }
                .Union(Workflow.GetOrThrow<Repository<PlayerAlias>>().ListObjects)
                .ToList();
        }

        /// <summary>
        /// Saves the model through SaveEntity; every change handler below ends here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveReport()
        {
            base.GetModel().SaveEntity();
        }

        /// <summary>
        /// Empty: loaded player data starts no work in this view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPlayerDataLoaded()
        {
        }

        /// <summary>
        /// The argument is ignored; markers are read again from ConfigColorMarkers.I.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnColorMarkersChanged(ConfigColorMarkers obj)
        {
            UpdateColorMarkers();
        }

        /// <summary>
        /// Assigns the config list as it is, without the blank first entry that color markers get.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGameTypesChanged(ConfigGameTypes obj)
        {
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
        }

        /// <summary>
        /// Added, updated and deleted profiles all reload the full list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileAdded(PopupProfile obj)
        {
            UpdateProfiles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileUpdated(PopupProfile obj)
        {
            UpdateProfiles();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPopupProfileDeleted(PopupProfile obj)
        {
            UpdateProfiles();
        }

        /// <summary>
        /// Added, updated and deleted aliases all rebuild the list, including its leading null
        /// entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasAdded(PlayerAlias obj)
        {
            UpdateAliases();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasUpdated(PlayerAlias obj)
        {
            UpdateAliases();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasDeleted(PlayerAlias obj)
        {
            UpdateAliases();
        }

        /// <summary>
        /// Saves only for the six report fields named here; other property changes, such as
        /// progress text or tab state, save nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReportPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsReg) || e.PropertyName == nameof(ColorMarker) ||
                e.PropertyName == nameof(IsFish) || e.PropertyName == nameof(GameType) ||
                e.PropertyName == nameof(Room) || e.PropertyName == nameof(SelectedAlias))
            {
                SaveReport();
            }
        }

        /// <summary>
        /// Any change to the base stats range saves at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBaseStatsRangeChanged(BaseStatsRangeViewModel obj)
        {
            SaveReport();
        }

        /// <summary>
        /// Every expression property change saves, whatever property changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SaveReport();
        }

        /// <summary>
        /// Choosing a popup clears the custom filter and disables its dialog; a null popup enables
        /// the filter dialog again. With a result shown, the popup is also written into the stored
        /// header and the result is marked as not loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCustomPopupChanged(Popup obj)
        {
            if (obj != null)
            {
                CustomFilterDialog.Entity = null;

                if (Result?.Result?.Header?.Report != null)
                {
                    Result.Result.Header.Report.CustomPopup = obj;
                    _dbService.SaveReportHeader(Result.Result.Header);
                    Result.IsLoaded = false;
                }
            }

            IsCustomFilterDialogAvailable = obj == null;
            SaveReport();
        }

        /// <summary>
        /// Mirrors OnCustomPopupChanged for filters, but touches no stored header or result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCustomFilterChanged(Filter obj)
        {
            if (obj != null)
            {
                CustomPopupDialog.Entity = null;
            }

            IsCustomPopupDialogAvailable = obj == null;
            SaveReport();
        }

        /// <summary>
        /// Deletes what is stored for this model's id; RebuildReport runs it inside a task before
        /// building again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteReport()
        {
            Workflow.Get<IRangeResearchDbService>()
                .DeleteReport(this.Model.Id);
        }
    }
}
