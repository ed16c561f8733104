/*
 * Backs the navigation menu with settable command properties and with the actions that open
 * editors and tool windows. IsOpened raises a property change notification so bindings follow it,
 * while Title and the command properties set their fields silently. The window-opening methods
 * create each window with a fresh view model, place it near the mouse on a fitting monitor and
 * show it. The filter, badge and expression-stat editors open through editor services from
 * Workflow instead. Reports and sessions report as unavailable while a manual import runs.
 */
using ClientServerCommon;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.Properties;
using ZenreVex.RangeResearch;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public partial class NavigationMenuViewModel : ObservableObject
    {
        /// <summary>
        /// Must be set before CanOpenReportsExecute or CanOpenSessionsExecute runs, since both
        /// dereference it.
        /// </summary>
        private ImportStateProvider importStateProvider;
        private bool isOpened;
        private string title;
        private ICommand openHudEditorCommand;
        private ICommand openPopupEditorCommand;
        private ICommand openMarkedHandsCommand;
        private ICommand openConfigurationEditorCommand;
        private ICommand openRangeResearchWindowCommand;
        private ICommand openFiltersEditorCommand;
        private ICommand openBadgesEditorCommand;
        private ICommand openExpressionStatsEditorCommand;
        private ICommand openReportsCommand;
        private ICommand openSessionsCommand;

        public bool IsOpened
        {
            get { return this.isOpened; }
            set
            {
                this.isOpened = value;
                this.RaisePropertyChanged(nameof(IsOpened));
            }
        }

        public string Title
        {
            get { return this.title; }
            // Setting Title raises no change notification, so a binding sees a new value only when
            // it reads the property again.
            set { this.title = value; }
        }

        public ICommand OpenHudEditorCommand
        {
            get { return this.openHudEditorCommand; }
            set { this.openHudEditorCommand = value; }
        }

        public ICommand OpenPopupEditorCommand
        {
            get { return this.openPopupEditorCommand; }
            set { this.openPopupEditorCommand = value; }
        }

        public ICommand OpenMarkedHandsCommand
        {
            get { return this.openMarkedHandsCommand; }
            set { this.openMarkedHandsCommand = value; }
        }

        public ICommand OpenConfigurationEditorCommand
        {
            get { return this.openConfigurationEditorCommand; }
            set { this.openConfigurationEditorCommand = value; }
        }

        public ICommand OpenRangeResearchWindowCommand
        {
            get { return this.openRangeResearchWindowCommand; }
            set { this.openRangeResearchWindowCommand = value; }
        }

        public ICommand OpenFiltersEditorCommand
        {
            get { return this.openFiltersEditorCommand; }
            set { this.openFiltersEditorCommand = value; }
        }

        public ICommand OpenBadgesEditorCommand
        {
            get { return this.openBadgesEditorCommand; }
            set { this.openBadgesEditorCommand = value; }
        }

        public ICommand OpenExpressionStatsEditorCommand
        {
            get { return this.openExpressionStatsEditorCommand; }
            set { this.openExpressionStatsEditorCommand = value; }
        }

        public ICommand OpenReportsCommand
        {
            get { return this.openReportsCommand; }
            set { this.openReportsCommand = value; }
        }

        public ICommand OpenSessionsCommand
        {
            get { return this.openSessionsCommand; }
            set { this.openSessionsCommand = value; }
        }

        private void OpenRangeResearchWindowExecute()
        {
            // Any step of this chain may yield null. Because a is a nullable bool, a missing
            // license answer, missing subscription info or a null flag all end as null.
            var a = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsRangeResearchEnabled;
            // Only an explicit true passes. For example, a null LicenseInfoAnswer gives a = null,
            // the test treats it as false, and the license message is shown instead of the window.
            if (!(a.HasValue ? a.GetValueOrDefault() : false))
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(MainWindow.RangeResearchLicenseMsg);
                return;
            }
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(new RangeResearchWindowDark()
            {
                DataContext = new RangeResearchWindowViewModel()
            }).Show();
        }

        private void OpenReportsExecute()
        {
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(new ReportsWindow()
            {
                DataContext = new ReportsWindowViewModel()
            }).Show();
        }

        private bool CanOpenReportsExecute()
        {
            return !importStateProvider.IsManualImportRunning;
        }

        private void OpenSessionsExecute()
        {
            // Unlike the reports window, the session window is passed through
            // DisposeDataContextOnClosed before it is positioned.
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(new SessionWindow()
            {
                DataContext = new SessionsWindowViewModel()
            }.DisposeDataContextOnClosed()).Show();
        }

        private bool CanOpenSessionsExecute()
        {
            return !importStateProvider.IsManualImportRunning;
        }

        private void OpenFiltersEditorExecute()
        {
            // Passes null to the editor service. The badge and expression-stat editors are opened
            // with the same call shape.
            Workflow.Get<IMultiEntityEditorService<Filter>>().ShowEditor(null);
        }

        private void OpenBadgesEditorExecute()
        {
            Workflow.Get<IMultiEntityEditorService<Badge>>().ShowEditor(null);
        }

        private void OpenExpressionStatsEditorExecute()
        {
            Workflow.Get<IMultiEntityEditorService<ExpressionStat>>().ShowEditor(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void OpenConfigurationEditorExecute()
        {
            // ConfigViewModel is built on a task from Task.Factory.StartNew, so its construction
            // runs off the calling thread. After the await, the window is created on the resumed
            // context. Because the method is async void, a caller cannot await the window opening.
            var window = new ConfigWindow(await System.Threading.Tasks.Task.Factory.StartNew(() => new ConfigViewModel()));
            window.Show();
        }
    }
}
