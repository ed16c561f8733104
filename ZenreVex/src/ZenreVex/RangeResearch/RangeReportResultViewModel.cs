/*
 * Wraps one range research report result for display in a statistics popup. Selecting it starts a
 * lazy load, which takes the statistics already held in the result or fetches them on a worker
 * thread. The load then builds the view context and view data that the popup binds to. Detaching
 * opens a separate topmost window over the same data, using a cloned context with its own
 * profile-switch observer. Detach does nothing until a load has completed, since it checks
 * IsLoaded first.
 */
#region

using System;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using Microsoft.ApplicationInsights;

#endregion

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportResultViewModel : ObservableObject, ISwitchProfileDialogObserver
    {
        /// <summary>
        /// The report result whose header supplies the report id, game type option and custom
        /// flags; its Data may be null, in which case loading fetches the statistics.
        /// </summary>
        public readonly RangeReportResult Result;

        private bool _isLoading;
        private bool _isLoaded;
        private bool _isCustomStatMode;
        private bool _isCustomPopupMode;
        private bool _isSelected;
        private StatisticsViewData _statisticsViewData;
        private StatisticsViewContext _statisticsViewContext;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                _isLoaded = value;
                RaisePropertyChanged(nameof(IsLoaded));
            }
        }

        public bool IsCustomStatMode
        {
            get => _isCustomStatMode;
            set
            {
                _isCustomStatMode = value;
                RaisePropertyChanged(nameof(IsCustomStatMode));
            }
        }

        public bool IsCustomPopupMode
        {
            get => _isCustomPopupMode;
            set
            {
                _isCustomPopupMode = value;
                RaisePropertyChanged(nameof(IsCustomPopupMode));
            }
        }

        /// <summary>
        /// Only a real change does anything; selecting starts a load if none has succeeded or is
        /// running, while deselecting keeps loaded data.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));

                if (value)
                    EnsureLoaded();
            }
        }

        public StatisticsViewData StatisticsViewData
        {
            get => _statisticsViewData;
            set
            {
                _statisticsViewData = value;
                RaisePropertyChanged(nameof(StatisticsViewData));
            }
        }

        public StatisticsViewContext StatisticsViewContext
        {
            get => _statisticsViewContext;
            set
            {
                _statisticsViewContext = value;
                RaisePropertyChanged(nameof(StatisticsViewContext));
            }
        }

        /// <summary>
        /// A new command object is built on every read; its enabled state comes from
        /// _IsEnabledDetachCommand.
        /// </summary>
        public System.Windows.Input.ICommand DetachCommand => new RelayCommand(Detach, _IsEnabledDetachCommand);

        /// <summary>
        /// Guards against a second concurrent load or reloading already loaded data; Reload skips
        /// this guard.
        /// </summary>
        private async void EnsureLoaded()
        {
            if (!IsLoaded && !IsLoading)
                await LoadAsync();
        }

        public async Task Reload()
        {
            await LoadAsync();
        }


        public async Task LoadAsync()
        {
            IsLoading = true;

            try
            {
                // Cleared first so Detach is refused while a reload is rebuilding the data.
                IsLoaded = false;
                var stat = Result.Data?.Data;

                // The fetched data is not stored back into Result, so every reload of a result
                // without data fetches again.
                if (stat == null)
                    stat = (await Task.Factory.StartNew(_getReportData))?.Data;

                var gameType = ConfigGameTypes.I.FindGameType(Result.Header.Report.GameTypeOptionId);
                // The popup profile is chosen in this order: the report's own custom popup in
                // custom popup mode, otherwise the profile saved in range research config, then
                // the game type's profile, then the first profile in the repository.
                StatisticsViewContext = new StatisticsViewContext()
                {
                    IsRangeResearchReport = true,
                    IsRangeResearchSingleStatReport = Result.Header.Report.IsCustomFilterReport,
                    IsAttachedRangeReseachReport = true,
                    PopupProfile = IsCustomPopupMode ? new PopupProfile(Result.Header.Report.CustomPopup) : (ConfigRangeResearch.I.ReportPopupProfileId.GetEntity<PopupProfile>() ?? ConfigGameTypes.I.GetPopupProfileId(gameType.GameType).GetEntity<PopupProfile>() ?? Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault()),
                    ISwitchProfileDialogObserver = this,
                    RangeReseachReport = Result.Header.Report
                };

                // A custom filter report shows the stat data at index 0, or an empty StatData when
                // no statistics exist; other reports always get an empty StatData.
                StatisticsViewData = new StatisticsViewData()
                {
                    GameTypeOption = gameType,
                    GameTypeStatData = stat,
                    StatData = !Result.Header.Report.IsCustomFilterReport ? new StatData() : stat?.GetStatData(0) ?? new StatData()
                };

                // Set only after both objects are built; if anything throws, IsLoaded stays false
                // while finally still clears IsLoading, so selecting again can retry.
                IsLoaded = true;
            }
            finally
            {
                IsLoading = false;
            }

        }

        public void Detach()
        {
            if (!IsLoaded)
                return;

            OpenPopupDetached(StatisticsViewContext);
        }

        /// <summary>
        /// The detached window shares StatisticsViewData with this view model but gets a cloned
        /// context marked as not attached.
        /// </summary>
        public void OpenPopupDetached(StatisticsViewContext context)
        {
            var switchDialogObserver = new RangeReportDetachedSwitchDialogObserver()
            {
                RangeReportResultViewModel = this
            };

            var vm = new MainPopupLogical(StatisticsViewData,
                StatisticsViewContext
                    .Clone()
                    .Do(x => x.IsAttachedRangeReseachReport = false)
                    .Do(x => x.ISwitchProfileDialogObserver = switchDialogObserver),
                StatisticsViewContext.PopupProfile);

            var popup = new PopupWindowLogical(vm) {PinOnMoved = false};

            var w = ((System.Windows.Window)popup.GetRootView()).ToForceGCOnClosed(GCHelper.CollectAndLog);
            // The observer needs the window reference, so it is assigned before the window is
            // shown.
            switchDialogObserver.PopupWindow = w;
            popup.RootView = w;

            ManualTreeHelper.SetLogicalView(w, popup);
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(w, -50, -75);
            PopupHelper.SetIsMainPopup(w, true);
       
            ManualPopupHelper.InitializePopup(w, popup, vm);

            w.Topmost = true;
            w.Show();
        }

        /// <summary>
        /// Saves the chosen profile in range research config, where later loads of any report pick
        /// it up as the second choice. Then it rebuilds only the attached context and leaves
        /// StatisticsViewData as it is.
        /// </summary>
        public void OnProfileSwitched(GameTypeOption gameType, int profileId)
        {
            ConfigRangeResearch.I.ReportPopupProfileId = profileId;
            ConfigRangeResearch.I.Save();
            StatisticsViewContext = new StatisticsViewContext()
            {
                IsRangeResearchReport = true,
                IsRangeResearchSingleStatReport = Result.Header.Report.IsCustomFilterReport,
                IsAttachedRangeReseachReport = true,
                PopupProfile = profileId.GetEntity<PopupProfile>(),
                ISwitchProfileDialogObserver = this,
                RangeReseachReport = Result.Header.Report
            };
        }

        /// <summary>
        /// Game type switches are ignored for range reports.
        /// </summary>
        public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
        {
        }

        /// <summary>
        /// Before a load the context is null, so Detach stays disabled; custom filter and custom
        /// popup reports can never be detached.
        /// </summary>
        private bool _IsEnabledDetachCommand()
        {
            return StatisticsViewContext?.PopupProfile != null && !Result.Header.Report.IsCustomFilterReport && !Result.Header.Report.IsCustomPopupReport;
        }

        private RangeReportResultData _getReportData()
        {
            // Looks up the report by its id and game type option id, passing null as the third
            // argument.
            return Workflow.Get<IRangeResearchDbService>().GetReportData(Result.Header.Report.Id, Result.Header.Report.GameTypeOptionId, null);
        }
    }
}
